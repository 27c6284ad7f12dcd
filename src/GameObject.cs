using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace RolePlaying
{
    /// <summary>
    /// A valuable item the player can collect.
    /// </summary>
    public class GameObject
    {
        private Texture2D texture;
        private Vector2 origin;
        private SoundEffect collectedSound;

        
        /// <summary>
        /// Physical position of the gem in the world.
        /// </summary>
        private Vector2 basePosition;
        /// <summary>
        /// Vertical bob offset in pixels, recomputed every Update from game time.
        /// </summary>
        private float bounce;

        public bool hidden;

        /// <summary>
        /// Readonly and never read in this class.
        /// </summary>
        public readonly int PointValue = 30;
        public readonly Color Color = Color.Blue;

        public int count
        {
            get { return _count; }
            set { _count = value; }            
        }

        public GameObjectType type;
        public InvItem item;
        public ChestItem chest;
        public ArmorItem armor;
        public TriggerObject trigger;
        public WeaponItem weapon;

        private int _count;

        //for trades
        private bool playerIsNear;
        private bool _isTradeAble;
        private bool _isEatable;

        public bool PlayerIsNear
        {
            get { return playerIsNear; }
            set { playerIsNear = value; }
        }
        public bool tradeable
        {
            get { return _isTradeAble; }
            set { _isTradeAble = value; }
        }

        public bool eatable
        {
            get { return _isEatable; }
            set { _isEatable = value; }
        }

        private Level level;
        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get
            {
                // Includes the bob, so collision follows the drawn bobbing position.
                return basePosition + new Vector2(0, bounce);
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                // Radius is a third of a tile width; 64 px tiles give about 21.3 px.
                return new Circle(this.Position, MapObject.Width / 3.0f);
            }
        }

        /// <summary>
        /// Each constructor fixes type by the overload chosen; only the matching item field is set,
        /// the rest stay null.
        /// </summary>
        public GameObject(Level level, Vector2 position, int count, bool isHidden, InvItem deepObject)
        {
            this.level = level;
            this.basePosition = position;            
            this.count = count;
            this.hidden = isHidden;
            this.type = GameObjectType.Item;
            this.item = deepObject;
            LoadContent();
        }

        public GameObject(Level level, Vector2 position, int count, bool isHidden, ChestItem deepObject)
        {
            this.level = level;
            this.basePosition = position;
            this.count = count;
            this.hidden = isHidden;
            this.type = GameObjectType.Chest;
            this.chest = deepObject;
            LoadContent();
        }

        public GameObject(Level level, Vector2 position, int count, bool isHidden, ArmorItem deepObject)
        {
            this.level = level;
            this.basePosition = position;
            this.count = count;
            this.hidden = isHidden;
            this.type = GameObjectType.Armor;
            this.armor = deepObject;
            LoadContent();
        }

        public GameObject(Level level, Vector2 position, int count, bool isHidden, WeaponItem deepObject)
        {
            this.level = level;
            this.basePosition = position;
            this.count = count;
            this.hidden = isHidden;
            this.type = GameObjectType.Weapon;
            this.weapon = deepObject;
            LoadContent();
        }

        public GameObject(Level level, Vector2 position, int count, bool isHidden, TriggerObject deepObject)
        {
            this.level = level;
            this.basePosition = position;
            this.count = count;
            this.hidden = isHidden;
            this.type = GameObjectType.Trigger;
            this.trigger = deepObject;
            LoadContent();
        }

        /// <summary>
        /// Loads the gem texture and collected sound.
        /// </summary>
        public void LoadContent()
        {
            // Every object kind uses the same gem texture and sound.
            texture = Level.Content.Load<Texture2D>("Sprites/Gem");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }

        /// <summary>
        /// Bounces up and down in the air to entice players to collect them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Bounce along a sine curve over time.
            // Include the X coordinate so that neighboring gems bounce in a nice wave pattern.            
            double t = gameTime.TotalGameTime.TotalSeconds * 3 + (Position.X * -0.75f);
            // Amplitude is 18% of the texture height; a 32 px texture bobs about 5.8 px up and
            // down.
            bounce = (float)Math.Sin(t) * 0.18f * texture.Height;
        }

        /// <summary>
        /// Called when this object has been collected by a player and removed from the level.
        /// </summary>
        /// <param name="collectedBy">
        /// The player who collected this object; it is added to the player's inventory.
        /// </param>
        public void OnCollected(Player collectedBy)
        {
            // The item goes to the inventory before the sound plays.
            collectedBy.AddToInventory(this, count);
            
            collectedSound.Play();
        }

        /// <summary>
        /// Draws a gem in the appropriate color.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool drawTop)
        {
            // Visible objects draw in the top pass in red at depth 0.5; hidden ones draw only in
            // the lower pass in blue at 0.2. Color.Red and Color.Blue refer to the static XNA
            // colors, not the readonly Color field.
            if(drawTop == true && hidden == false)
                spriteBatch.Draw(texture, Position, null, Color.Red, 0.0f, origin, 1.0f, SpriteEffects.None, 0.5f);
            else if(drawTop == false && hidden == true)
                spriteBatch.Draw(texture, Position, null, Color.Blue, 0.0f, origin, 1.0f, SpriteEffects.None, 0.2f);
        }

    }
}
