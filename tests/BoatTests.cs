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
        // Boat's constants: inverseMass 0.01 turns momentum into velocity; gravity is
        // 0.098 / inverseMass.
        const float inverseMass = 0.01f;
        const float gravity = 0.098f / inverseMass;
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
            // moves by the impulse times inverseMass times the step more; the third adds as much
            // again, not twice as much, since the impulse was cleared.
            float moved = 1 * inverseMass * dt;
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

        Vector3 Axis(Boat boat, Vector3 bodyAxis)
        {
            Vector3 scale, translation;
            Quaternion rotation;
            World(boat).Decompose(out scale, out rotation, out translation);
            return Vector3.Transform(bodyAxis, rotation);
        }

        float Tilt(Boat boat)
        {
            return (float)Math.Acos(Math.Min(1, Axis(boat, Vector3.UnitY).Y));
        }

        [Fact]
        public void SpinsAboutYAtIinvTimesLInBodyAxes()
        {
            // L = (0, 1, 0) falls on the body's Y, tilted 0.03 about X, and on its Z, with Iinv's
            // 1.5 and 0.1: the first step turns at 1.5 cos² + 0.1 sin² about Y and dips the X axis
            // at 1.4 sin cos about Z. Later steps add the buoyancy's torque.
            float sin = (float)Math.Sin(0.03), cos = (float)Math.Cos(0.03);
            Boat boat = NewBoat();
            boat.Update(step);
            // The start tilt is about X, so the X axis shows the turn alone.
            Vector3 axis = Axis(boat, Vector3.UnitX);
            Assert.Equal(1.5f * cos * cos + 0.1f * sin * sin, (float)Math.Atan2(-axis.Z, axis.X) / dt, 0.001f);
            Assert.Equal(1.4f * sin * cos * dt, axis.Y, 0.0001f);
        }

        [Fact]
        public void AnOffCentreStrikeTipsItAndBuoyancyRightsIt()
        {
            // Space's strike at (1, 0, 1) from the centre turns the impulse into angular momentum.
            Boat centre = NewBoat();
            Boat side = NewBoat();
            centre.Strike(Vector3.Up, Vector3.Zero);
            side.Strike(Vector3.Up, new Vector3(1, 0, 1));
            float highest = 0;
            for (int i = 1; i <= 600; i++)
            {
                centre.Update(step);
                side.Update(step);
                if (i == 18)
                {
                    Assert.True(Math.Abs(Tilt(side) - Tilt(centre)) > 0.01f, "tilt " + Tilt(side));
                }
                highest = Math.Max(highest, Tilt(side));
            }
            // The deeper corners push harder and turn it back; with no torque from them it
            // tumbles past 1 radian in these ten seconds.
            Assert.True(highest < 0.2f, "tilted as far as " + highest);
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
            // Gravity alone accelerates the height by -gravity * inverseMass; over steps of one
            // second the second difference of the height is that acceleration times 1 squared.
            Assert.Equal(-gravity * inverseMass * (60 * dt) * (60 * dt), y[2] - 2 * y[1] + y[0], 0.0001f);
        }
    }
}
