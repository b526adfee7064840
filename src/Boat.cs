using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Floating
{
    /// <summary>
    /// Rigid body state: x is position, p is momentum, q is orientation, L is angular momentum, and
    /// inverseMass is the mass reciprocal that scales momentum into velocity.
    /// </summary>
    class Boat
    {
        private Model model;
        private Vector3[] hitpoint;
        Vector3 x;
        Vector3 p;
        float inverseMass;
        Quaternion q;
        Vector3 L;
        Matrix Iinv;

        Vector3 impulse;
        Vector3 impulsePoint;
        
        public Boat()
        {
            x = Vector3.Zero;
            q = Quaternion.Identity;
            // Starts tilted by 0.03 radians about the axis Forward × Up, overwriting the identity
            // set just above.
            q = Quaternion.CreateFromAxisAngle(Vector3.Cross(Vector3.Forward, Vector3.Up), 0.03f);
            inverseMass = 0.01f;
            p = new Vector3(1, 0, 1.1f);
            L = new Vector3(0, 1, 0);
            hitpoint = new Vector3[4];
            // Four hull corners in model space, 10 units long and 2 wide, just below the origin;
            // only these points feel buoyancy.
            hitpoint[0] = new Vector3(-5f, -0.55f, -1);
            hitpoint[1] = new Vector3(5f, -0.55f, -1);
            hitpoint[2] = new Vector3(5f, -0.55f, 1);
            hitpoint[3] = new Vector3(-5f, -0.55f, 1);

            // A constant diagonal inverse inertia in body axes, so the spin rate per axis is L
            // scaled by 0.08, 1.5 and 0.1. With L = (0,1,0) the boat turns at about 1.5 rad/s
            // about Y.
            Iinv = new Matrix(0.08f, 0, 0, 0,
                              0, 1.5f, 0, 0,
                              0, 0, 0.1f, 0,
                              0, 0, 0, 1);
        }

        public void setModel(Model m)
        {
            model = m;
        }
        /// <summary>
        /// The impulse is held only until the next Update, which adds it to momentum once and
        /// clears it, and adds impactpoint x impulse to angular momentum, impactpoint being taken
        /// from the boat's centre. A second call in the same frame replaces the first.
        /// </summary>
        public void Strike(Vector3 impact, Vector3 impactpoint)
        {
            impulse = impact;
            impulsePoint = impactpoint;
        }
        public void Draw(Matrix inview, Matrix inproj)
        {
            Matrix m;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    // Scale, then rotate, then translate, so the mesh spins about its own origin
                    // before it is placed at x.
                    m = Matrix.CreateScale(0.25f);
                    m = Matrix.Multiply(m, Matrix.CreateFromQuaternion(q));
                    m = Matrix.Multiply(m, Matrix.CreateTranslation(x));
                    be.World = m;
                    be.View = inview;
                    be.Projection = inproj;
                    be.EnableDefaultLighting();
                }
                mesh.Draw();
            }
        }
        public void Update(GameTime gt)
        {
            Vector3 force = Vector3.Zero;
            Vector3 torque = Vector3.Zero;
            Matrix rotMatrix = Matrix.CreateFromQuaternion(q) * Matrix.CreateTranslation(x);
            // Gravity is -0.098 / inverseMass; with inverseMass = 0.01 that is -9.8.
            force += Vector3.Up * (-0.098f / inverseMass);
            for (int i = 0; i < 4;i++ )
            {
                Vector3 point = Vector3.Transform(hitpoint[i], rotMatrix);
                if (point.Y < 0)
                {
                    // Buoyancy is linear in depth: a corner 0.5 below sea level pushes up with 3.
                    // Corners above the surface add nothing.
                    Vector3 f = Vector3.Up * -point.Y * 6;
                    force += f;
                    torque += Vector3.Cross(point - x, f);
                }
            }

            // Position advances with the momentum from the previous step, before this frame's
            // force is applied.
            x += p * inverseMass * (float)gt.ElapsedGameTime.TotalSeconds;

            // Unlike position, the turn uses this frame's torque at once: turning with the old L
            // would let the stiff pitch of the long hull grow every step.
            L += torque * (float)gt.ElapsedGameTime.TotalSeconds;
            Matrix R = Matrix.CreateFromQuaternion(q);
            Vector3 angularVelocity = Vector3.Transform(L, Matrix.Transpose(R) * Iinv * R);
            // Integrates dq/dt = ½ ω q. Adding the derivative drifts q off unit length, so it is
            // renormalized on the next line.
            q += Quaternion.Multiply(new Quaternion(angularVelocity * 0.5f * (float)gt.ElapsedGameTime.TotalSeconds, 0f), q);
            q.Normalize();
            p += force * (float)gt.ElapsedGameTime.TotalSeconds;
            p += impulse;
            L += Vector3.Cross(impulsePoint, impulse);

            impulsePoint = Vector3.Zero;
            impulse = Vector3.Zero;
        }
    }
}
