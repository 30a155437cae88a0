/*
 * Names the two kinds of numeric constraint, Static and Dynamic.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public enum ConstraintType { Static, Dynamic };
}
