/*
 * Checks the repository's per-parent queries on a tree built through the manager. The tree has one
 * root with two children given explicit SortIndex values, and a second root whose child reuses the
 * name Early and the standard code late.
 */
using IxvoLio.Abp.Platform.SysCodes;

namespace IxvoLio.Abp.Platform.Tests
{
    public class SysCodeRepositoryTests : PlatformTestBase
    {
        [Fact]
        public async Task Queries_answer_among_the_children_of_one_parent()
        {
            var repository = GetRequiredService<ISysCodeRepository>();
            var manager = GetRequiredService<ISysCodeManager>();
            var root = await manager.CreateAsync(new SysCode { Name = "Root" });
            var late = await manager.CreateAsync(new SysCode { Name = "Late", StandardCode = "late", ParentId = root.Id, SortIndex = 30 });
            var early = await manager.CreateAsync(new SysCode { Name = "Early", StandardCode = "early", ParentId = root.Id, SortIndex = 10 });
            var other = await manager.CreateAsync(new SysCode { Name = "Other" });
            var nested = await manager.CreateAsync(new SysCode { Name = "Early", StandardCode = "late", ParentId = other.Id });

            // Late was created first, as 001.001, but early comes first because of its lower
            // SortIndex.
            Assert.Equal(new[] { early, late }, await repository.GetChildrenAsync(root.Id));
            Assert.True(await repository.HasChildrenAsync(root.Id));
            Assert.False(await repository.HasChildrenAsync(early.Id));
            Assert.Equal(30, await repository.GetMaxSortIndexAsync(root.Id));
            // A leaf has no children, so the maximum falls back to 0.
            Assert.Equal(0, await repository.GetMaxSortIndexAsync(early.Id));

            Assert.Same(late, await repository.GetByCodeAsync("001.001"));
            // Name lookups are scoped to the parent: Early under other finds nested, not early,
            // and no parent id means the root level.
            Assert.Same(nested, await repository.GetByNameAsync("Early", other.Id));
            Assert.Same(root, await repository.GetByNameAsync("Root"));
            Assert.Same(late, await repository.GetByStandardCodeAsync("late", root.Id));
            // late exists only below root and other, never among the roots, so the null-parent
            // lookup finds nothing.
            Assert.Null(await repository.GetByStandardCodeAsync("late"));

            Assert.True(await repository.ExistStandardCodeAsync("late", root.Id));
            // Excluding late's own id leaves no match, because nested's late sits under another
            // parent.
            Assert.False(await repository.ExistStandardCodeAsync("late", root.Id, late.Id));
        }
    }
}
