/*
 * Asynchronously supplies a token as a string for authorization.
 */
using System.Threading.Tasks;

namespace CyneRex.OpenMetrics.Autorization
{
    public interface ITokenGenerator
    {
        Task<string> GetToken();
    }
}
