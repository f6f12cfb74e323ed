// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework
{
    /// <summary>
    /// The game draws on a virtual screen of fixed size; this stretches it over the window.
    /// </summary>
    public class ResolutionManager
    {
        private readonly GraphicsDevice _graphicsDevice;
        private readonly int _virtualWidth;
        private readonly int _virtualHeight;

        public ResolutionManager(GraphicsDevice graphicsDevice, int virtualWidth, int virtualHeight)
        {
            _graphicsDevice = graphicsDevice;
            _virtualWidth = virtualWidth;
            _virtualHeight = virtualHeight;
        }

        public Matrix TransformMatrix
        {
            get
            {
                PresentationParameters window = _graphicsDevice.PresentationParameters;
                return Matrix.CreateScale((float)window.BackBufferWidth / _virtualWidth, (float)window.BackBufferHeight / _virtualHeight, 1.0f);
            }
        }

        public Viewport GetVirtualViewport()
        {
            return new Viewport(0, 0, _virtualWidth, _virtualHeight);
        }
    }
}
