/*
 * Provides the shared base for translator sets, which map an object's runtime type to the
 * translator that draws it, along with the theme colors translators use. A derived set calls
 * FindAndAttachTranslatorsWithAttribute to find translators in this assembly by attribute. Each
 * translator found is registered under the type it supports and given a reference back to the set
 * and the pane view model. GetTranslatorForObject then looks up the translator for each object.
 * The public override fields and properties carry per-set forcing of visibility, hit-testing,
 * selection, highlight and deemphasis for the translators to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARSALIA.GraphicsPanes;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Graphics;
using UI.Injection;
using UI.Interfaces.UI;
using GARSALIA.Data.Framework; using Color = System.Drawing.Color;

namespace UI.Graphics3D.GraphicsTranslators
{
    public abstract class GraphicsTranslatorSetBase : IGraphicsTranslatorSet
    {
        #region ThemingColors

        public static Color PrimaryEmbossColor { get; private set; } = Color.Black;

        public static Color PrimaryForegroundColor { get; private set; } = Color.White;

        public static Color ReportingForegroundColor { get; private set; } = Color.Black;

        /// <summary>
        /// Reads three theme resources and replaces each static color only when its resource
        /// resolves to a media color. A missing or non-color resource leaves the previous value,
        /// which starts as the default given above.
        /// </summary>
        public static void UpdateColorsForNewTheme()
        {
            var cs = IoC.GetInstance<IColorService>();
            var resources = IoC.GetInstance<IResourceFinder>();
            var repFg = resources.TryFindResource("ReportingForegroundColor");
            if (cs.IsMediaColor(repFg))
            {
                ReportingForegroundColor = cs.FromMediaColor(repFg);
            }

            var primFg = resources.TryFindResource("PrimaryForeground");
            if (cs.IsMediaColor(primFg))
            {
                PrimaryForegroundColor = cs.FromMediaColor(primFg);
            }

            var embFg = resources.TryFindResource("PrimaryEmbossColor");
            if (cs.IsMediaColor(embFg))
            {
                PrimaryEmbossColor = cs.FromMediaColor(embFg);
            }
        }

        #endregion ThemingColors

        private IGraphicsDirectRequests _gfxDirect;
        public IGraphicsDirectRequests GfxDirect { get { return _gfxDirect; } set { _gfxDirect = value; } }
        public IGraphicsPane Pane { get; set; }

        public bool ForceEverythingVisible;

        public bool? SelectedOverride { get; set; }

        public bool? HighlightedOverride { get; set; }

        public bool? IsDeemphasizedOverride { get; set; }

        public bool? HitTestableOverride;

        public bool? DeemphasizeColorOverride;

        public abstract event CameraChangedHandler CameraChanged;

        /// <summary>
        /// Keyed by the exact type a translator reports from GetSupportedType, so there is at most
        /// one translator per type.
        /// </summary>
        private Dictionary<Type, IGraphicsTranslator> _translators = new Dictionary<Type, IGraphicsTranslator>();
        private HashSet<Type> _ignoredTypes = new HashSet<Type>();

        private GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("GraphicsTranslatorSetBase");

        /// <summary>
        /// GetIgnoredTypes is virtual and is called here, so an override runs before the derived
        /// constructor body and must not depend on fields that body sets. A null result keeps the
        /// empty set.
        /// </summary>
        public GraphicsTranslatorSetBase()
        {
            var ignored = GetIgnoredTypes();
            if (ignored != null)
            {
                _ignoredTypes = ignored;
            }
        }

        protected void FindAndAttachTranslatorsWithAttribute(Type attrType, IGraphicsPaneViewModel paneVm)
        {
            //dynamically find all translators with the attribute attrType
            var allTranslatorTypes = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.GetCustomAttributes(attrType, false).Any()).ToList();

            //use the translators found
            foreach (var translatorType in allTranslatorTypes)
            {
                // Only types with a public parameterless constructor that produce a
                // GraphicsTranslatorBase are registered, and others are skipped silently. If two
                // translators report the same supported type, whichever is processed later
                // replaces the earlier one.
                var constructor = translatorType.GetConstructor(Type.EmptyTypes);
                if (constructor != null)
                {
                    if (constructor.Invoke(null) is GraphicsTranslatorBase translatorInstance)
                    {
                        translatorInstance.TranslatorSet = this;
                        translatorInstance.PaneVm = paneVm;
                        var supportedType = translatorInstance.GetSupportedType();
                        _translators[supportedType] = translatorInstance;
                    }
                }
            }
        }

        protected virtual HashSet<Type> GetIgnoredTypes() =>
            new HashSet<Type>
            {
                 typeof(GenericToyViewModel), 
                 typeof(UnknownToyViewModel),
                 typeof(InputBucketViewModel),
                 typeof(TargetToyViewModel),
            };

        /// <summary>
        /// Lookup is by exact runtime type, so an instance of a subclass gets no translator unless
        /// one is registered for that subclass. A null object or an unregistered type yields null.
        /// </summary>
        public IGraphicsTranslator GetTranslatorForObject(object obj)
        {
            var type = obj?.GetType();
            if (type == null) return null;

            IGraphicsTranslator translator = null;
            _translators.TryGetValue(type, out translator);
            
            return translator;
        }

        public virtual void OnSceneUpdate(bool cameraChanged)
        {
        }
    }

    internal abstract class GraphicsTranslatorBase : IGraphicsTranslator
    {
        public GraphicsTranslatorSetBase TranslatorSet { get; set; }
        public IGraphicsPaneViewModel PaneVm { get; set; }

        #region IGraphicsTranslator Members
        public abstract Type GetSupportedType();

        /// <summary>
        /// By default nothing is drawn for the object.
        /// </summary>
        public virtual void OnUpdateObjectRequest(object obj, int updateLevel, GARSALIA.Graphics.IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
        }

        /// <summary>
        /// By default every entity in the set counts toward autoscaling, whatever obj is.
        /// </summary>
        public virtual IList<GARSALIA.Graphics.IGraphicsEntity> GetEntitiesForAutoscale(object obj, GraphicsEntitySet gfxSet)
        {
            return gfxSet.GetAllEntities().ToList();
        }
        #endregion
    }
}
