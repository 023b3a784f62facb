/*
 * Data access for SysCode tree nodes keyed by long id. Nodes are looked up by parent id, by their
 * dotted Code, by standard code within one parent or within one tree (identified by its top
 * standard code), and by name. Child queries come in two forms: direct children of one parent, or
 * all descendants found through a node's Code path.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using Volo.Abp.Domain.Repositories;

namespace IxvoLio.Abp.Platform.SysCodes
{
    public interface ISysCodeRepository : IRepository<SysCode, long>
    {
        Task<List<SysCode>> GetChildrenAsync(long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<List<SysCode>> GetChildrenAsync(string topStandardCode, string standardCode="", bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<bool> HasChildrenAsync(long? parentId,  CancellationToken cancellationToken = default);

        Task<int> GetMaxSortIndexAsync(long? parentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// SysCodeManager passes a node's own Code together with its id here to collect every
        /// descendant below that node, at any depth.
        /// </summary>
        Task<List<SysCode>> GetAllChildrenWithParentCodeAsync(string code, long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<SysCode> GetByCodeAsync(string code, CancellationToken cancellationToken = default);

        Task<SysCode> GetByStandardCodeAsync(string standardCode, long? parentId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Finds a node by its standard code inside the tree whose root standard code is
        /// topStandardCode.
        /// </summary>
        Task<SysCode> GetByStandardCodeAsync(string standardCode, string topStandardCode, CancellationToken cancellationToken = default);

        Task<SysCode> GetByNameAsync(string name, long? parentId = null, CancellationToken cancellationToken = default);

        Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId= null, long? id = null,  CancellationToken cancellationToken = default);
    }
}
