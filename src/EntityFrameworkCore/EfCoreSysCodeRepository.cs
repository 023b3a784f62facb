using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform.EntityFrameworkCore
{
    public class EfCoreSysCodeRepository : EfCoreRepository<PlatformDbContext, SysCode, long>, ISysCodeRepository
    {
        public EfCoreSysCodeRepository(PlatformDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <summary>
        /// Ordered by SortIndex, then Code: the order in which the manager renumbers children.
        /// </summary>
        public async Task<List<SysCode>> GetChildrenAsync(long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return await DbSet.Where(x => x.ParentId == parentId)
                .OrderBy(x => x.SortIndex).ThenBy(x => x.Code)
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Direct children of the node with that StandardCode in the tree of topStandardCode; an empty
        /// standardCode names the tree's top node. No such node gives an empty list.
        /// </summary>
        public async Task<List<SysCode>> GetChildrenAsync(string topStandardCode, string standardCode = "", bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            var parent = await GetByStandardCodeAsync(standardCode, topStandardCode, cancellationToken);
            return parent == null
                ? new List<SysCode>()
                : await GetChildrenAsync(parent.Id, includeDetails, cancellationToken);
        }

        public async Task<bool> HasChildrenAsync(long? parentId, CancellationToken cancellationToken = default)
        {
            return await DbSet.AnyAsync(x => x.ParentId == parentId, cancellationToken);
        }

        /// <summary>
        /// 0 when the parent has no children.
        /// </summary>
        public async Task<int> GetMaxSortIndexAsync(long? parentId, CancellationToken cancellationToken = default)
        {
            return await DbSet.Where(x => x.ParentId == parentId)
                .MaxAsync(x => (int?)x.SortIndex, cancellationToken) ?? 0;
        }

        /// <summary>
        /// Every descendant, the nodes whose Code starts with code and a dot; the node itself is not
        /// among them.
        /// </summary>
        public async Task<List<SysCode>> GetAllChildrenWithParentCodeAsync(string code, long? parentId, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            var prefix = code + ".";
            return await DbSet.Where(x => x.Code.StartsWith(prefix)).ToListAsync(cancellationToken);
        }

        public async Task<SysCode> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
        {
            return await DbSet.FirstOrDefaultAsync(x => x.Code == code, cancellationToken);
        }

        public async Task<SysCode> GetByStandardCodeAsync(string standardCode, long? parentId = null, CancellationToken cancellationToken = default)
        {
            return await DbSet.FirstOrDefaultAsync(x => x.ParentId == parentId && x.StandardCode == standardCode, cancellationToken);
        }

        /// <summary>
        /// The node in the tree of topStandardCode; an empty standardCode gives the tree's top node.
        /// </summary>
        public async Task<SysCode> GetByStandardCodeAsync(string standardCode, string topStandardCode, CancellationToken cancellationToken = default)
        {
            var query = DbSet.Where(x => x.TopStandardCode == topStandardCode);
            query = standardCode.IsNullOrEmpty()
                ? query.Where(x => x.ParentId == null)
                : query.Where(x => x.StandardCode == standardCode);
            return await query.FirstOrDefaultAsync(cancellationToken);
        }

        public async Task<SysCode> GetByNameAsync(string name, long? parentId = null, CancellationToken cancellationToken = default)
        {
            return await DbSet.FirstOrDefaultAsync(x => x.ParentId == parentId && x.Name == name, cancellationToken);
        }

        public async Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId = null, long? id = null, CancellationToken cancellationToken = default)
        {
            return await DbSet.AnyAsync(x => x.ParentId == parentId && x.StandardCode == standardCode && x.Id != id, cancellationToken);
        }
    }
}
