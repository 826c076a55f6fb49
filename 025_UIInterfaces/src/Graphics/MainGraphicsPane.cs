/*
 * Wraps a pane factory, so each read of GraphicsPane calls the factory again instead of caching a
 * pane. Dispose drops the factory once. After that, reading GraphicsPane throws
 * NullReferenceException.
 */
using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Graphics
{
    public class MainGraphicsPane : IMainGraphicsPane
    {
        public MainGraphicsPane(Func<IGraphicsPane> pane)
        {
            _graphicsPane = pane;
        }

        private Func<IGraphicsPane> _graphicsPane;

        #region IMainGraphicsPane Implementation
        public IGraphicsPane GraphicsPane => _graphicsPane.Invoke();
        #endregion

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// The only caller passes true. The flag makes any Dispose after the first do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _graphicsPane = null;
                }

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion
    }
}
