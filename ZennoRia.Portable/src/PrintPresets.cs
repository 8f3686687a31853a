/*
 * Four print presets; Custom is first, so it is the enum's default value.
 */
namespace ZennoRia.Portable
{
    public enum PrintPresets { Custom, Standard, Premium, Draft };
}
