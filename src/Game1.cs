using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Floating
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Boat boat;
        Ocean oc;
        Matrix view;
        Matrix proj;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The camera sits off to one side and slightly above, looking at the origin where the
            // boat starts.
            view = Matrix.CreateLookAt(new Vector3(56,10,-50), Vector3.Zero, Vector3.Up);
            proj = Matrix.CreatePerspectiveFieldOfView(0.5f, 4.0f / 3.0f, 0.1f, 1000.0f);
            oc = new Ocean();
            
            // Ocean builds its device resources here, so it cannot be drawn before Initialize has
            // run.
            oc.Initialize(graphics);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The boat is created with its model here, so Update and Draw assume LoadContent has
            // already run.
            boat = new Boat();
            Model model = Content.Load<Model>("sub");
            boat.setModel(model);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            if (state.Buttons.Back == ButtonState.Pressed)
                this.Exit();
            KeyboardState kstate = Keyboard.GetState();
            // Space pushes up and W pushes down. If both are held, W wins, because each Strike
            // replaces the pending impulse instead of adding to it. The impulse is a full unit of
            // momentum, applied on every frame the key is down.
            if (kstate.IsKeyDown(Keys.Space))
            {
                boat.Strike(Vector3.Up, new Vector3(1f, 0, 1f));
            }
            if (kstate.IsKeyDown(Keys.W))
            {
                boat.Strike(Vector3.Down, new Vector3(1f, 0, 1f));
            }
            // Keys are read before the boat is updated, so a strike takes effect in this same
            // frame.
            boat.Update(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // The ocean is drawn first so that the boat's hull shows against the sea surface.
            oc.Draw(graphics, view, proj);
            boat.Draw(view, proj);

            base.Draw(gameTime);
        }
    }
}
