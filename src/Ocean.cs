using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Floating
{
    class Ocean
    {
        VertexPositionColor[] surface;
        BasicEffect be;
        float sealevel = 0;

        public Ocean()
        {

        }

        /// <summary>
        /// Must run after the graphics device exists, because the effect is built on it.
        /// </summary>
        public void Initialize(GraphicsDeviceManager graphics)
        {
            be = new BasicEffect(graphics.GraphicsDevice);
            surface = new VertexPositionColor[4];
            // A flat 200 × 200 square at sealevel, laid out as a strip so that two triangles cover it.
            surface[0] = new VertexPositionColor(new Vector3(-100, sealevel, 100), Color.Navy);
            surface[1] = new VertexPositionColor(new Vector3(-100, sealevel, -100), Color.Navy);
            surface[2] = new VertexPositionColor(new Vector3(100, sealevel, 100), Color.Navy);
            surface[3] = new VertexPositionColor(new Vector3(100, sealevel, -100), Color.Navy);
        }

        public void Draw(GraphicsDeviceManager graphics, Matrix view, Matrix proj)
        {
            be.VertexColorEnabled = true;
            be.View = view;
            be.Projection = proj;
            be.CurrentTechnique.Passes[0].Apply();
            graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleStrip, surface, 0, 2);
        }


    }
}
