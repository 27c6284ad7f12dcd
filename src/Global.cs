/*
 * Static state and constants shared across the game: the current level, map and screen sizes, tile
 * dimensions, the list of discovered levels and a table that maps numeric codes to object names.
 * Every member is static, so any code can read or change these values directly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public static class Global
    {
        public static Level currentLevel;

        public static Texture2D[] layers;

        public static int MapWidth;
        public static int MapHeight;

        /// <summary>
        /// This equals TexLayer.LAST_INDEX, the number of texture layers.
        /// </summary>
        public static readonly int textLayerCount = 7;

        // Width of the textures --> 64px
        public static readonly int SpriteWidth = 64;

        // Height of the textures --> 64px
        public static readonly int SpriteHeight = 64;

        public static int screenWidth = 0;
        public static int screenHeight = 0;

        public const int INVENTORY_SIZE = 10;

        /// <summary>
        /// Technicals.GetLevels fills this list with one entry per accepted level folder, appending
        /// to whatever is already in it.
        /// </summary>
        public static List<LevelInfo> Levels = new List<LevelInfo>();
        public static List<String> levelNames = new List<String>() {"forest", "city" };

        public static ArmorItem[] armorList = new ArmorItem[4];

        // ######################## Dictionaries ###########################

        #region Dictionaries
        public static Dictionary<int, string> GameObjects = new Dictionary<int, string>()
        {
            {0,"start"},
            {1,"gold_gem"},
            {10,"chest"},
            {50,"testhelm"},
            {999,"exit"},
        };
        #endregion
    }
}
