// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework
{
    /// <summary>
    /// Draws lines and circles at once, in the coordinates of the virtual screen.
    /// </summary>
    public class PrimitiveBatch
    {
        private const int CircleSegments = 24;
        private readonly GraphicsDevice _graphicsDevice;
        private readonly BasicEffect _effect;

        public PrimitiveBatch(GraphicsDevice graphicsDevice, Viewport virtualViewport)
        {
            _graphicsDevice = graphicsDevice;
            _effect = new BasicEffect(graphicsDevice) { VertexColorEnabled = true };
            _effect.Projection = Matrix.CreateOrthographicOffCenter(0, virtualViewport.Width, virtualViewport.Height, 0, 0, 1);
        }

        public void DrawLine(Vector2 start, Vector2 end, Color color)
        {
            Draw(PrimitiveType.LineList, new[] { Vertex(start, color), Vertex(end, color) }, 1);
        }

        public void DrawCircle(Vector2 center, float radius, Color outline, Color fill)
        {
            var rim = new VertexPositionColor[CircleSegments + 1];
            var fan = new VertexPositionColor[CircleSegments * 3];
            for (int i = 0; i <= CircleSegments; ++i)
            {
                float angle = MathHelper.TwoPi * i / CircleSegments;
                rim[i] = Vertex(center + radius * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)), outline);
            }
            for (int i = 0; i < CircleSegments; ++i)
            {
                fan[i * 3] = Vertex(center, fill);
                fan[i * 3 + 1] = new VertexPositionColor(rim[i].Position, fill);
                fan[i * 3 + 2] = new VertexPositionColor(rim[i + 1].Position, fill);
            }
            Draw(PrimitiveType.TriangleList, fan, CircleSegments);
            Draw(PrimitiveType.LineStrip, rim, CircleSegments);
        }

        private static VertexPositionColor Vertex(Vector2 position, Color color)
        {
            return new VertexPositionColor(new Vector3(position, 0), color);
        }

        private void Draw(PrimitiveType type, VertexPositionColor[] vertices, int count)
        {
            _graphicsDevice.BlendState = BlendState.AlphaBlend;
            _graphicsDevice.RasterizerState = RasterizerState.CullNone;
            _graphicsDevice.DepthStencilState = DepthStencilState.None;
            foreach (EffectPass pass in _effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                _graphicsDevice.DrawUserPrimitives(type, vertices, 0, count);
            }
        }
    }
}
