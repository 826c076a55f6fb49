/*
 * The color themes, with the values Dark 0, Light 1 and NineteenNinety 2.
 */
namespace UI.Settings;

public enum ColorTheme
{
    Dark,
    Light,
    NineteenNinety
}
