using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api;                // IProxyVerifiable

namespace Keysight.SA.Data
{
}
