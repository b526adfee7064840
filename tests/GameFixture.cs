using System;
using Xunit;

namespace Floating.Tests
{
    /// <summary>
    /// One Game1 for the whole run: its first frame opens the window and GL context, builds the
    /// ocean and loads the "sub" model, which the boat tests draw through.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game = new Game1();

        public GameFixture()
        {
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
