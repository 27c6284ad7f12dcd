using System;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Read-only snapshot of one reading; the setters are private, so values are fixed once
    /// constructed.
    /// </summary>
    public struct AccelerometerState
    {
        public Vector3 Acceleration { get; private set; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Chaining to this() zero-initialises the backing fields so the auto-properties can be
        /// assigned inside a struct constructor.
        /// </summary>
        public AccelerometerState(Vector3 acceleration, bool isActive) : this()
        {
            Acceleration = acceleration;
            IsActive = isActive;
        }

        /// <summary>
        /// Returns a string of the structure containing the X, Y, Z position and its
        /// active status.
        /// </summary>
        ///
        /// <returns>
        /// A string of the structure containing the X, Y, Z position and its active status.
        /// </returns>
        public override string ToString()
        {
            return String.Format("Acceleration: {0}, IsActive: {1}", Acceleration, IsActive);
        }
    }

}
