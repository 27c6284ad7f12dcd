using System;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Static guard state shared across the whole program: Initialize must run exactly once before
    /// GetState is called.
    /// </summary>
    public static class Accelerometer
    {
        public static void Initialize()
        {
            // A second call throws instead of silently resetting, so the single call site has to
            // be at startup.
            if (isInitialized) { throw new InvalidOperationException("Initialize can only be called once"); }
            isInitialized = true;
        }

        /// <summary>
        /// Returns the accelerometers current X, Y, and Z values, and if the
        /// accelerometer is active or not.
        /// </summary>
        /// 
        /// <returns>
        /// Returns the read only struct AccelerometerState, which give the accelerometers
        /// current X, Y, and Z values, and if the accelermometer is active or not.
        /// </returns>
        public static AccelerometerState GetState()
        {
            // Calling GetState before Initialize throws rather than returning a default state.
            if (!isInitialized) { throw new InvalidOperationException("You must Initialize before you can call GetState"); }
            return new AccelerometerState(new Vector3(), isActive);
        }

        // booleans to keep track of whether or not the accelerometer is active
        private static bool isInitialized = false;
        private static bool isActive = false;


    }
}
