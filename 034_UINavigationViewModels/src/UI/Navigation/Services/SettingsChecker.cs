/*
 * Finds settings schemas whose file on disk is newer than the loaded copy, and asks the user once
 * how to settle all of them. Schema types are found by reflection over the assembly that defines
 * ISettingsSchema. A type counts only if it exposes static Instance, FilePath and Reload members
 * and carries a SettingAttribute. A single dialog, worded for the first match, picks the action,
 * and that action is then applied to every match in the list.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using static UI.Interfaces.Dialogs.DialogButton;

namespace UI.Navigation.Services
{
    public class SettingsChecker
    {
        public async Task Run()
        {
            // Each member is looked up as public and static, including inherited ones. A type is
            // kept only when it has a Reload method, an existing file, a non-null Instance that
            // reports DiskIsNewer, and the attribute.
            var schemaTypes = Assembly.GetAssembly(typeof(ISettingsSchema)).GetExportedTypes()
                .Where(type => !type.IsAbstract && typeof(ISettingsSchema).IsAssignableFrom(type))
                .Select<Type, (Type type, ISettingsSchema instance)>(type => ( type: type, instance: type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as ISettingsSchema))
                .Select(a => (a.type, a.instance, FilePath: a.type.GetProperty("FilePath", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null).ToString()))
                .Select(a => (a.type, a.instance, a.FilePath, Reload: a.type.GetMethod("Reload", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)))
                .Select(a => (a.type, a.instance, a.FilePath, a.Reload, Save: a.type.GetMethod("Save", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)))
                .Select(a => (a.type, a.instance, a.FilePath, a.Reload, a.Save, setting: a.type.GetCustomAttribute<SettingAttribute>()))
                .Where(a => a.Reload != null && File.Exists(a.FilePath) && a.instance != null && a.instance.DiskIsNewer && a.setting != null)
                .Select(a => (Instance: a.instance, a.FilePath, Setting: a.setting, a.Reload, a.Save))
                .ToList();

            // When nothing is stale, no dialog is shown.
            if (!schemaTypes.Any()) return;

            var s = schemaTypes[0];

            // Cancel maps to Ignore, so closing the dialog leaves every schema as it is.
            var selection = IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(
                   new GarsaliaMessageBox()
                   {
                       Title = PropertyStrings.Inspire_Settings_Discrepancy,
                       Header = PropertyStrings.Newer_Settings_Found,
                       Message = string.Format(PropertyStrings.NewSettingsMessage, s.Setting.Type.GetLocalizationKey().Translate()),
                       IconResource = "ExclamationIconForDialog",
                       LeftButton = UseDisk,
                       LeftButtonShortcut = 'D',
                       MiddleButton = OverwriteDisk,
                       MiddleButtonShortcut = 'O',
                       RightButton = Ignore,
                       RightButtonShortcut = 'N',
                       CancelButton = Ignore,
                       DefaultButton = UseDisk
                   });

            if (selection == UseDisk)
            {
                foreach (var setAndFile in schemaTypes)
                {
                    // The file is deleted before the static Reload is called with no arguments.
                    File.Delete(setAndFile.FilePath);
                    setAndFile.Reload.Invoke(null, null);
                }
            }
            else if (selection == OverwriteDisk)
            {
                foreach (var setAndFile in schemaTypes)
                {
                    // Each match's static Save is called with no arguments. Ignore, or any other
                    // answer, skips both branches and changes nothing.
                    setAndFile.Save.Invoke(null, null);
                }
            }
        }
    }
}
