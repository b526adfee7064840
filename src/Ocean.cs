using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Floating
{
    class Ocean
    {
        VertexPositionColor[] surface;
        VertexDeclaration vd;
        BasicEffect be;
        float sealevel = 0;

        public Ocean()
        {

        }

        /// <summary>
        /// Must run after the graphics device exists, because the effect and vertex declaration are
        /// built on it.
        /// </summary>
        public void Initialize(GraphicsDeviceManager graphics)
        {
            be = new BasicEffect(graphics.GraphicsDevice, null);
            vd = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);
            surface = new VertexPositionColor[4];
            // A flat 200 × 200 square at sealevel, wound as a fan so that two triangles cover it.
            surface[0] = new VertexPositionColor(new Vector3(-100, sealevel, 100), Color.Navy);
            surface[1] = new VertexPositionColor(new Vector3(-100, sealevel, -100), Color.Navy);
            surface[2] = new VertexPositionColor(new Vector3(100, sealevel, -100), Color.Navy);
            surface[3] = new VertexPositionColor(new Vector3(100, sealevel, 100), Color.Navy);
        }

        public void Draw(GraphicsDeviceManager graphics, Matrix view, Matrix proj)
        {
            // The vertex declaration has to be set before drawing user primitives, because nothing
            // else on the device describes the vertex layout.
            graphics.GraphicsDevice.VertexDeclaration = vd;
            be.VertexColorEnabled = true;
            be.View = view;
            be.Projection = proj;
            be.Begin();
            be.Techniques[0].Passes[0].Begin();
            graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleFan, surface, 0, 2);
            be.Techniques[0].Passes[0].End();
            be.End();
        }


    }
}
