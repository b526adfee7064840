using Microsoft.Xna.Framework;
using Xunit;

namespace Floating.Tests
{
    [Collection("Game")]
    public class GameTests
    {
        readonly GameFixture fixture;

        public GameTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartDrawsSkySeaAndBoat()
        {
            Game1 game = fixture.Game;
            game.RunOneFrame();
            game.RunOneFrame();
            int w = game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            int h = game.GraphicsDevice.PresentationParameters.BackBufferHeight;
            Color[] pixels = new Color[w * h];
            game.GraphicsDevice.GetBackBufferData(pixels);

            // The camera looks down at the origin: sky along the top edge, sea along the bottom,
            // and the boat, which starts at the origin, in the middle.
            Assert.Equal(Color.CornflowerBlue, pixels[w * 5 + w / 2]);
            Assert.Equal(Color.Navy, pixels[w * (h - 5) + w / 2]);
            Color boat = pixels[w * (h / 2) + w / 2];
            Assert.NotEqual(Color.CornflowerBlue, boat);
            Assert.NotEqual(Color.Navy, boat);
            Assert.True(boat.R > 50, "the lit grey hull: " + boat);
        }
    }
}
