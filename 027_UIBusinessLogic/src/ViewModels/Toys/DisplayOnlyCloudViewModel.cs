/*
 * Carries a point list, a colour and a render size for drawing. They are wrapped around a fresh
 * empty Toy instead of a document item, which is shown as partially visible with a blank icon.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using System.Drawing;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys
{
    public class DisplayOnlyCloudViewModel : ToyViewModel<Toy> 
    {
        public DisplayOnlyCloudViewModel(IFacade facade, List<NVector3> points, Color color, double renderSize) : 
            base(new Toy(), facade, Interfaces.Data.VisibilityState.PartiallyShown)
        {
            Points = points;
            Color = color;
            RenderSize = renderSize;
        }

        public List<NVector3> Points { get; set; }

        public Color Color { get; }
        public double RenderSize { get; }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public NTransform Frame { get; set; }

        public override string IconResource => "BlankIconResource";
    }
}
