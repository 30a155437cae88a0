/*
 * Two modes, automatic and manual, for the Auto/Manual setting.
 */
namespace Keysight.SA.Data
{
    public enum AutoMan { Auto, Man };
}
