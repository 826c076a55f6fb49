using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System.Collections.Concurrent;
using GARSALIA.Graphics;
using UI.Interfaces.Data;
using UI.WpfCore.Controls;

namespace UI.WpfCore.UIElements.Art
{
    /// <summary>
    /// Interaction logic for ArtDictionary
    /// </summary>
    public partial class ArtDictionary : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the ArtDictionary class.
        /// </summary>
        public ArtDictionary()
        {
        }
    }
}
