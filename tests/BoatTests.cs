using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Floating.Tests
{
    /// <summary>
    /// The boat's pose is read the way the game shows it: Boat.Draw sets each effect's World to
    /// scale(0.25) x rotation(q) x translation(x) on the "sub" model.
    /// </summary>
    [Collection("Game")]
    public class BoatTests
    {
        // Boat's constants: ssam 0.01 turns momentum into velocity; gravity is 0.098 / ssam.
        const float ssam = 0.01f;
        const float gravity = 0.098f / ssam;
        static readonly GameTime step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60));
        static readonly float dt = (float)step.ElapsedGameTime.TotalSeconds;

        readonly Model model;

        public BoatTests(GameFixture fixture)
        {
            model = fixture.Game.Content.Load<Model>("sub");
        }

        Boat NewBoat()
        {
            Boat boat = new Boat();
            boat.setModel(model);
            return boat;
        }

        Matrix World(Boat boat)
        {
            boat.Draw(Matrix.Identity, Matrix.Identity);
            return ((BasicEffect)model.Meshes[0].Effects[0]).World;
        }

        float Height(Boat boat)
        {
            return World(boat).Translation.Y;
        }

        [Fact]
        public void FloatsAboutTheHeightWhereBuoyancyBalancesGravity()
        {
            // Four corners at -0.55 below the boat's origin push up 6 per unit of depth each, so
            // they carry gravity when 4 * 6 * (0.55 - y) = 9.8.
            float balance = 0.55f - gravity / (4 * 6);
            Boat boat = NewBoat();
            float low = float.MaxValue, high = float.MinValue;
            for (int i = 0; i < 60 * 20; i++)
            {
                boat.Update(step);
                float y = Height(boat);
                low = Math.Min(low, y);
                high = Math.Max(high, y);
            }
            // Released at 0, with no damping it swings between 0 and twice the balance height.
            Assert.Equal(balance, (low + high) / 2, 0.01f);
            Assert.InRange(low, -0.02f, 0.02f);
            Assert.InRange(high, 2 * balance - 0.02f, 2 * balance + 0.02f);
        }

        [Fact]
        public void StrikeChangesMomentumOnceAndTheLastStrikeWins()
        {
            Boat still = NewBoat();
            Boat up = NewBoat();
            Boat upThenDown = NewBoat();
            up.Strike(Vector3.Up, Vector3.Zero);
            upThenDown.Strike(Vector3.Up, Vector3.Zero);
            upThenDown.Strike(Vector3.Down, Vector3.Zero);
            // The first Update moves with the old momentum and then adds the impulse; the second
            // moves by the impulse times ssam times the step more; the third adds as much again,
            // not twice as much, since the impulse was cleared.
            float moved = 1 * ssam * dt;
            for (int i = 1; i <= 3; i++)
            {
                still.Update(step);
                up.Update(step);
                upThenDown.Update(step);
                float expected = (i - 1) * moved;
                Assert.Equal(expected, Height(up) - Height(still), 0.00001f);
                Assert.Equal(-expected, Height(upThenDown) - Height(still), 0.00001f);
            }
        }

        [Fact]
        public void SpinsAboutYAtIinvTimesL()
        {
            // L = (0, 1, 0) and Iinv's 1.5 about Y: 1.5 rad/s, so 0.75 rad after half a second.
            Boat boat = NewBoat();
            for (int i = 0; i < 30; i++)
            {
                boat.Update(step);
            }
            Vector3 scale, translation;
            Quaternion rotation;
            World(boat).Decompose(out scale, out rotation, out translation);
            // The start tilt is about X, so the X axis shows the turn about Y alone.
            Vector3 axis = Vector3.Transform(Vector3.UnitX, rotation);
            Assert.Equal(1.5f * 30 * dt, (float)Math.Atan2(-axis.Z, axis.X), 0.001f);
            Assert.Equal(0, axis.Y, 0.0001f);
        }

        [Fact]
        public void ClearOfTheWaterItFallsUnderGravityAlone()
        {
            // An impulse of 100 gives 1 unit/s upward, enough to lift every corner clear.
            Boat boat = NewBoat();
            boat.Strike(Vector3.Up * 100, Vector3.Zero);
            float[] y = new float[3];
            for (int i = 1; i <= 180; i++)
            {
                boat.Update(step);
                if (i % 60 == 0)
                {
                    y[i / 60 - 1] = Height(boat);
                }
            }
            Assert.True(y[0] > 0.6f, "clear of the water at " + y[0]);
            // Gravity alone accelerates the height by -gravity * ssam; over steps of one second
            // the second difference of the height is that acceleration times 1 squared.
            Assert.Equal(-gravity * ssam * (60 * dt) * (60 * dt), y[2] - 2 * y[1] + y[0], 0.0001f);
        }
    }
}
