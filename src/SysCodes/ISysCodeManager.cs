/*
 * Contract for the domain service that keeps the dotted Code paths of the SysCode tree consistent,
 * covering creating, renumbering, updating and moving nodes, computing the next child code, and
 * listing children either by parent id or by standard codes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IxvoLio.Abp.Platform.SysCodes
{
    public interface ISysCodeManager
    {
        Task<SysCode> CreateAsync(SysCode sysCode);

        Task ReGenerateCodeAsync(long? parentId);

        Task<SysCode> UpdateAsync(string oldCode, SysCode sysCode);

        Task<SysCode> MoveAsync(long id, long parentId);

        Task<string> GetNextChildCodeAsync(long? parentId);

        Task<SysCode> GetLastChildCodeOrNullAsync(long? parentId);

        Task<string> GetCodeOrDefaultAsync(long id);

        Task<ICollection<SysCode>> FindChildrenAsync(long? parentId, bool recursive = false);

        Task<ICollection<SysCode>> FindChildrenAsync(string topStandardCode, string standardCode="", bool recursive = false);
    }
}
