/*
 * Supplies an update manifest asynchronously, with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using ZalmeVan.Models;

namespace ZalmeVan.Services
{
    public interface IUpdateSource
    {
        Task<UpdateManifest> GetManifestAsync(CancellationToken ct = default);
    }
}
