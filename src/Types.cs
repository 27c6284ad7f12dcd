/*
 * Shared enums, plain data structs and the level path constant used by the game. Several enums end
 * in LAST_INDEX, whose value equals the count of members before it and can serve as an array size
 * or loop bound. The structs are value types, so assigning one copies its fields, but reference
 * fields such as lists, NPCs and textures stay shared.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public enum CollisionKind
    {
        Passable,
        Impassable
    }

    /// <summary>
    /// Defines viewing direction of the object
    /// </summary>
    public enum ViewDirection
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Defines Kind of NPC
    /// </summary>
    public enum KindOfNPC
    {
        Teacher,
        Enemy,
        Wizard,
        Girl,
        /// <summary>
        /// Its value is 4, the number of NPC kinds above it.
        /// </summary>
        LAST_INDEX
    }

    public enum ItemType
    {
        GoldCoin,
        Rock,
        Knife,
        Gem
    }

    public enum KindOfObject
    {
        Footpath, //Start
        Border, // end
        Chest,
        Enemy,
        Door,
        Item,
        Exit,
        Air,
        Block,
        Start,
        Grass,
        Fence,
        Gate,
        Test,
        LAST_INDEX
    }

    public enum GameObjectType
    {
        Chest,
        Item,
        Armor,
        Trigger,
        Weapon
    }

    public enum ArmorType
    {
        helmet,
        chestplate,
        leggins,
        boots
    }

    public enum FaceDirection
    {
        /// <summary>
        /// Bullet uses these four values to choose its movement axis and sprite flip.
        /// </summary>
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// Kind of textures / Kind of layers to load
    /// </summary>
    public enum TexLayer
    {
        Background,
        GroundTexture,
        Items,
        Player,
        HideTexture,
        ItemsTop,
        HUD,
        /// <summary>
        /// Its value is 7, matching Global.textLayerCount.
        /// </summary>
        LAST_INDEX
    }

    public struct ChestItem
    {
        public string name;
        public int invTableCode;
        public bool isLocked;
        public int keyIndex;
        public NPC owner;
        /// <summary>
        /// Copying a ChestItem shares this list, so adding to one copy's content also changes the
        /// other's.
        /// </summary>
        public List<GameObject> content;  
    }

    public struct InvItem
    {
        public string name;
        public ItemType type;
        public int amount;
        public int healPoints;
        public int manaPoints;
        public int attackPoints;
        public int defensePoints;
    }

    public struct ArmorItem
    {
        public string name;
        public string description;
        public ArmorType type;
        public int defensePoint;
        public int durability;

        public Texture2D backTex;
        public Texture2D frontTex;
        public Texture2D leftTex;
        public Texture2D rightTex;
    }

    public struct WeaponItem
    {
        public string name;
        public ItemType type;
        public int durability;
        public int attackPoints;
    }

    public struct TriggerObject
    {
        public string name;
    }

    public static class Paths
    {
        /// <summary>
        /// This path is relative to the working directory; GetLevelInformation builds the same
        /// prefix by hand.
        /// </summary>
        public const string levels = "Content/Levels";
    }
}
