/*
 * Abstract base for non-player characters. It stores each one's level, name, welcome text, display
 * and wait flags, position, kind, inventory and animation handles. Loading, updating, drawing,
 * collisions, walk direction and greeting are left to subclasses. Its one computed value,
 * BoundingRectangle, places localBounds in world space using Position and the sprite's origin, so
 * sprite and localBounds must be set before it is read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public abstract class NPC
    {
        //Absolutly Flexible for all NPC/Enemies, Extensible
        private Level _level;
        private string _name;
        private string _welcomeText;
        private bool _displayName;      //ability to display player name above NPC (maybe something interesting)
        private bool _waitForPlayer;    //wait for player - NPC must have a text printed on screen
        private Vector2 _position;
        private KindOfNPC _type;

        /// <summary>
        /// All slots are null until filled.
        /// </summary>
        public GameObject[] Inventory = new GameObject[Global.INVENTORY_SIZE];

        /// <summary>
        /// These timestamps are not read in this class; the subclass hooks decide their meaning and
        /// units.
        /// </summary>
        public int timeToChangeView;
        public int lastTimeChangedView;
        public int lastTimeSaidHello;
        public int lastTimeFireballShot;
        /// <summary>
        /// Neither constant is used in this class; subclasses can read them as a minimum of 5 and a
        /// maximum of 7.
        /// </summary>
        public const int maxTimeToCreateNewRandom = 7;
        public const int minTimeToCreateNewRandom = 5;
        public AnimationPlayer sprite;
        public Rectangle localBounds;

        public Animation idleAnimation;
        public Animation walk_upAnimation;
        public Animation walk_downAnimation;
        public Animation walk_Animation;


        public abstract void LoadContent(String spriteSet);

        public abstract void Update(GameTime gameTime);

        public abstract void Draw(GameTime gameTime, SpriteBatch spriteBatch);

        public abstract void HandleCollisions();

        public abstract void SelectAnotherWalkDirection(int elapsed);

        public abstract void SayHello(GameTime gameTime);

        public void CollectItem()
        {

        }

        public void GiveItem()
        {

        }


        public Level Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String WelcomeText
        {
            get { return _welcomeText; }
            set { _welcomeText = value; }
        }

        public Boolean DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public Boolean WaitForPlayer
        {
            get { return _waitForPlayer; }
            set { _waitForPlayer = value; }
        }


        //--------------Positionput--------------//
        public Vector2 Position
        {
            get
            {
                return _position;
            }

            set
            {
                _position = value;
            }
        }

        public KindOfNPC typeNPC
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets a rectangle which bounds this player in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Math.Round rounds halves to even, so Position.X 100.5 with Origin.X 16 gives
                // 84.5, which rounds to 84; adding localBounds.X of 4 makes left 88. Top follows
                // the same steps on Y.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                // The size comes from localBounds unchanged, so the box does not follow any
                // scaling of the sprite.
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        //-------------------------------//
    }
}
