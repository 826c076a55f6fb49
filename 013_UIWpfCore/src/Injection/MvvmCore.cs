/*
 * Holds shared startup state. MvvmCoreSettings carries view-model loading options and a default
 * path, and MvvmCore's constructors store settings, install a new TIoC as IoC.Current, and then
 * call the Initialize hook.
 */
using System.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using UI.Injection;

namespace UI.WpfCore.Injection
{
    [Export]
    [Shared]
    public class MvvmCoreSettings
    {
        public bool IsLazyViewModelLoading { get; set; }

        public string DefaultPath { get; set; }

        public MvvmCoreSettings()
        {
            // DefaultPath becomes the folder of the assembly that defines MvvmCoreSettings.
            if (DefaultPath == null)
                DefaultPath = Path.GetDirectoryName(typeof(MvvmCoreSettings).Assembly.Location);
        }
    }

    public abstract class MvvmCore<TIoC> where TIoC : IoC, new()
    {
        protected readonly MvvmCoreSettings _settings;

        protected MvvmCore()
        {
            this._settings = new MvvmCoreSettings();
            IoC.Current = new TIoC();
            // Initialize runs from the base constructor, so an override executes before the
            // derived class's constructor body.
            this.Initialize();
        }

        protected MvvmCore(MvvmCoreSettings i_Settings)
        {
            this._settings = i_Settings;
            IoC.Current = new TIoC();
            this.Initialize();
        }

        protected virtual void Initialize()
        { }
    }
}
