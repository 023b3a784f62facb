/*
 * Domain service that maintains the dotted Code paths of the SysCode tree. Every new or moved node
 * gets the next free segment under its parent, computed from its siblings' largest Code. Moves and
 * updates collect a node's descendants by its old Code, then rebuild each descendant's path by
 * swapping the old prefix for the new one. ReGenerateCodeAsync renumbers a whole subtree from
 * scratch, depth first. TopStandardCode is propagated from each tree's root down to every node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using Volo.Abp;

using Volo.Abp.Domain.Services;

using Volo.Abp.Guids;

namespace IxvoLio.Abp.Platform.SysCodes
{
    public class SysCodeManager : DomainService, ISysCodeManager
    {
        private readonly IGuidGenerator _guidGenerator;
        private readonly ISysCodeRepository _sysCodeRepository;
        
        public SysCodeManager(
            IGuidGenerator guidGenerator, 
            ISysCodeRepository sysCodeRepository)
        {
             _guidGenerator = guidGenerator;
              _sysCodeRepository = sysCodeRepository;
        }

        public virtual async Task<SysCode> CreateAsync(SysCode sysCode)
        {
            // A blank StandardCode is replaced with a new Guid string; a supplied one must not
            // already exist under the same parent.
            if (sysCode.StandardCode.IsNullOrWhiteSpace())
            {
                sysCode.StandardCode =  _guidGenerator.Create().ToString();
            }
            else if (await _sysCodeRepository.ExistStandardCodeAsync(sysCode.StandardCode, sysCode.ParentId))
            {
                throw new UserFriendlyException($"StandardCode [{sysCode.StandardCode}] is Exist under parentId [{sysCode.ParentId}]");
            }

            if (sysCode.ParentId != null)
            {
                var parent = await _sysCodeRepository.FindAsync(sysCode.ParentId.Value);
                if (parent == null)
                {
                    throw new UserFriendlyException($"parentId {sysCode.ParentId.Value} is not exist");
                }

                // Children inherit the tree identity from their parent, while a root node starts
                // its own tree named by its StandardCode.
                sysCode.TopStandardCode = parent.TopStandardCode;
            }
            else
            {
                sysCode.TopStandardCode =sysCode.StandardCode;
            }

           

            // The Code is assigned last so that it reflects the parent that was just validated.
            sysCode.Code = await GetNextChildCodeAsync(sysCode.ParentId);

            // autoSave writes the row immediately, so the returned node has its database id.
            return await _sysCodeRepository.InsertAsync(sysCode, autoSave: true);
        }

        public async Task ReGenerateCodeAsync(long? parentId)
        {
            SysCode parent = null;
            if (parentId.HasValue)
            {
                parent = await _sysCodeRepository.FindAsync(parentId.Value);
            }

            await ReGenerateCodeAsync(parent);
        }
        private async Task ReGenerateCodeAsync(SysCode parent)
        {
            // With a null parent this walks the root-level nodes, numbering them from "001".
            var children = await _sysCodeRepository.GetChildrenAsync(parent?.Id);

            var index = 0;
            foreach (var child in children)
            {
                index++;
                child.Code = SysCode.AppendCode(parent?.Code, SysCode.CreateCode(index));

                // Sort order follows the new numbering in steps of ten, so the third child gets
                // "…003" and SortIndex 30.
                child.SortIndex = index * 10;

                child.TopStandardCode = parent == null ? child.StandardCode : parent.TopStandardCode;

                await _sysCodeRepository.UpdateAsync(child);

                // Recursing after each update means grandchildren are built from the child's
                // freshly assigned Code.
                await ReGenerateCodeAsync(child);
            }
        }

        public virtual async Task<SysCode> UpdateAsync(string oldCode, SysCode sysCode)
        {
            // Descendants are read by the node's stored Code before it is reassigned on the next
            // line.
            var children = await FindChildrenAsync(sysCode.Id, true);
            sysCode.Code = await GetNextChildCodeAsync(sysCode.ParentId);
            foreach (var child in children)
            {
                // The old prefix is swapped for the new Code: with oldCode "001.002" and new Code
                // "003.001", child "001.002.005" becomes "003.001.005".
                child.Code = SysCode.AppendCode(sysCode.Code, SysCode.GetRelativeCode(child.Code, oldCode));

                await _sysCodeRepository.UpdateAsync(child);
            }

            return await _sysCodeRepository.UpdateAsync(sysCode);
        }

        public virtual async Task<SysCode> MoveAsync(long id, long parentId)
        {
            var sysCode = await _sysCodeRepository.GetAsync(id);
            // Moving a node under its current parent returns it unchanged.
            if (sysCode.ParentId == parentId)
            {
                return sysCode;
            }

            // Descendants are collected while the node still has its old Code, because the lookup
            // searches by that path.
            var children = await FindChildrenAsync(id, recursive: true);

            var oldCode = sysCode.Code;

            sysCode.Code = await GetNextChildCodeAsync(parentId);

            sysCode.ParentId = parentId;
            // The node and its descendants join the new parent's tree.
            sysCode.TopStandardCode = (await _sysCodeRepository.GetAsync(parentId)).TopStandardCode;

            foreach (var child in children)
            {
                // Each descendant keeps its path below the moved node and takes the moved node's
                // new prefix and tree identity.
                child.Code = SysCode.AppendCode(sysCode.Code, SysCode.GetRelativeCode(child.Code, oldCode));
                child.TopStandardCode = sysCode.TopStandardCode;
                await _sysCodeRepository.UpdateAsync(child);
            }

            return await _sysCodeRepository.UpdateAsync(sysCode);
        }

        public virtual async Task<string> GetNextChildCodeAsync(long? parentId)
        {
            var lastChild = await GetLastChildCodeOrNullAsync(parentId);
            if (lastChild != null)
            {
                // When siblings exist, the largest sibling Code is incremented, for example
                // "002.007" becomes "002.008".
                return SysCode.CalculateNextCode(lastChild.Code);
            }

            // With no siblings, the first child code is the parent's Code plus "001", or plain
            // "001" at the root.
            var parentCode = parentId != null ? await GetCodeOrDefaultAsync(parentId.Value) : null;

            return SysCode.AppendCode(parentCode, SysCode.CreateCode(1));
        }


        public virtual async Task<SysCode> GetLastChildCodeOrNullAsync(long? parentId)
        {
            var children = await _sysCodeRepository.GetChildrenAsync(parentId);
            // The largest Code is found by string comparison, which matches numeric order because
            // segments are zero-padded to three digits; no children gives null.
            return children.MaxBy(c => c.Code);
        }

        public virtual async Task<string> GetCodeOrDefaultAsync(long id)
        {
            var entity= await _sysCodeRepository.GetAsync(id);

            // GetAsync is the ABP repository lookup that throws when no entity has the id.
            return entity?.Code;
        }


        public async Task<ICollection<SysCode>> FindChildrenAsync(long? parentId, bool recursive = false)
        {
            if (!recursive)
            {
                return await _sysCodeRepository.GetChildrenAsync(parentId);
            }

            // A recursive search works through the parent's Code, so it needs a concrete parent
            // rather than the root level.
            if (!parentId.HasValue)
            {
                throw new UserFriendlyException(" recursive is true , parentId mast have value");
            }

            var code = await GetCodeOrDefaultAsync(parentId.Value);

            return await _sysCodeRepository.GetAllChildrenWithParentCodeAsync(code, parentId);
        }

        public async  Task<ICollection<SysCode>> FindChildrenAsync(string topStandardCode, string standardCode="", bool recursive = false)
        {
            if (!recursive)
            {
                return await _sysCodeRepository.GetChildrenAsync(topStandardCode, standardCode);
            }

            if (topStandardCode.IsNullOrWhiteSpace())
            {
                throw new UserFriendlyException(" recursive is true , parentId mast have value");
            }

            // The start node is located by its standard code inside the given tree, and its Code
            // and id then drive the descendant lookup.
            var entity = await _sysCodeRepository.GetByStandardCodeAsync(standardCode, topStandardCode);
            if (entity == null)
            {
                 throw new UserFriendlyException($" entity is null , standardCode = {standardCode}, topStandardCode = {topStandardCode}");
            }

            return await _sysCodeRepository.GetAllChildrenWithParentCodeAsync(entity.Code, entity.Id);
        }


    }
}
