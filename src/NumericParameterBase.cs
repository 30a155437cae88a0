using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api;

namespace Keysight.SA.Data
{
}
