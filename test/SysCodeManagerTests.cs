/*
 * Drives the SysCode manager on the per-test database and checks the dotted codes it assigns on
 * create, renumber, update and move, as well as its code lookups and child queries. All calls
 * share one scoped DbContext, so the entity variables a test holds are the tracked objects the
 * manager changes, and the new codes can be asserted without reloading.
 */
using IxvoLio.Abp.Platform.SysCodes;
using Volo.Abp;

namespace IxvoLio.Abp.Platform.Tests
{
    public class SysCodeManagerTests : PlatformTestBase
    {
        private readonly ISysCodeManager _manager;
        private readonly ISysCodeRepository _repository;

        public SysCodeManagerTests()
        {
            _manager = GetRequiredService<ISysCodeManager>();
            _repository = GetRequiredService<ISysCodeRepository>();
        }

        private Task<SysCode> CreateAsync(string name, SysCode parent = null, string standardCode = null)
        {
            return _manager.CreateAsync(new SysCode { Name = name, ParentId = parent?.Id, StandardCode = standardCode });
        }

        [Fact]
        public async Task Create_gives_the_next_code_under_the_parent_and_the_root_standard_code()
        {
            var root = await CreateAsync("Root", standardCode: "root");
            var blank = await CreateAsync("Blank");
            var child = await CreateAsync("Child", root, "child");

            // Roots are numbered from 001 in creation order, and a root's TopStandardCode is its
            // own StandardCode.
            Assert.Equal(("001", "root"), (root.Code, root.TopStandardCode));
            Assert.Equal("002", blank.Code);
            // When no StandardCode is given, the manager fills in a GUID string.
            Assert.True(Guid.TryParse(blank.StandardCode, out _));
            Assert.Equal(blank.StandardCode, blank.TopStandardCode);
            Assert.Equal(("001.001", "root"), (child.Code, child.TopStandardCode));

            // A StandardCode already taken under the same parent is refused.
            await Assert.ThrowsAsync<UserFriendlyException>(() => CreateAsync("Twin", root, "child"));
            // Parent id 404 matches no node in the fresh database, so creation fails.
            await Assert.ThrowsAsync<UserFriendlyException>(() => _manager.CreateAsync(new SysCode { Name = "Orphan", ParentId = 404 }));
        }

        [Fact]
        public async Task ReGenerateCode_renumbers_in_sort_order_down_the_subtree()
        {
            var root = await CreateAsync("Root");
            var first = await CreateAsync("First", root);
            var second = await CreateAsync("Second", root);
            var grandchild = await CreateAsync("Grandchild", second);
            // Before renumbering, first is 001.001 and second is 001.002. SortIndex 5 puts first
            // behind second in the SortIndex-then-Code order.
            first.SortIndex = 5;
            await _repository.UpdateAsync(first);

            await _manager.ReGenerateCodeAsync(root.Id);

            // Children are renumbered in that order with SortIndex reset in steps of 10, and the
            // grandchild follows its parent's new code.
            Assert.Equal(("001.001", 10), (second.Code, second.SortIndex));
            Assert.Equal("001.001.001", grandchild.Code);
            Assert.Equal(("001.002", 20), (first.Code, first.SortIndex));

            var otherRoot = await CreateAsync("Other root");
            // The same happens at the top level: root now sorts after the other root, and
            // renumbering from null carries the change down to the grandchild.
            root.SortIndex = 5;
            await _repository.UpdateAsync(root);

            await _manager.ReGenerateCodeAsync((long?)null);

            Assert.Equal("001", otherRoot.Code);
            Assert.Equal("002", root.Code);
            Assert.Equal("002.001.001", grandchild.Code);
        }

        [Fact]
        public async Task Update_gives_a_new_code_and_rebases_the_descendants()
        {
            var node = await CreateAsync("Node");
            await CreateAsync("Sibling");
            var child = await CreateAsync("Child", node);
            var grandchild = await CreateAsync("Grandchild", child);

            var loaded = await _repository.GetAsync(node.Id);
            // Before the update, node is 001, sibling 002, child 001.001 and grandchild
            // 001.001.001. Updating gives node the code after the last root, 003, and rewrites the
            // 001 prefix of both descendants.
            await _manager.UpdateAsync(loaded.Code, loaded);

            Assert.Equal("003", loaded.Code);
            Assert.Same(child, await _repository.GetByCodeAsync("003.001"));
            Assert.Same(grandchild, await _repository.GetByCodeAsync("003.001.001"));
        }

        [Fact]
        public async Task Move_takes_the_descendants_along_and_to_the_same_parent_changes_nothing()
        {
            var from = await CreateAsync("From");
            var to = await CreateAsync("To", standardCode: "to");
            await CreateAsync("Stays", to);
            var node = await CreateAsync("Node", from);
            var child = await CreateAsync("Child", node);

            // Before the move, from is 001, to is 002, stays is 002.001, node is 001.001 and child
            // is 001.001.001. Node takes the next code under to, after stays, and node and child
            // both take to's tree standard code.
            await _manager.MoveAsync(node.Id, to.Id);

            Assert.Equal((to.Id, "002.002"), (node.ParentId.Value, node.Code));
            Assert.Equal("002.002.001", child.Code);
            Assert.Equal(("to", "to"), (node.TopStandardCode, child.TopStandardCode));

            // Moving to the current parent keeps 002.002 rather than counting on to 002.003.
            await _manager.MoveAsync(node.Id, to.Id);

            Assert.Equal("002.002", node.Code);
        }

        [Fact]
        public async Task Code_queries_follow_the_last_child()
        {
            Assert.Equal("001", await _manager.GetNextChildCodeAsync(null));

            var root = await CreateAsync("Root");
            Assert.Null(await _manager.GetLastChildCodeOrNullAsync(root.Id));
            Assert.Equal("001.001", await _manager.GetNextChildCodeAsync(root.Id));

            await CreateAsync("First", root);
            var last = await CreateAsync("Last", root);
            // The call returns the tracked node last itself, and the next code counts on from its
            // code, 001.002.
            Assert.Same(last, await _manager.GetLastChildCodeOrNullAsync(root.Id));
            Assert.Equal("001.003", await _manager.GetNextChildCodeAsync(root.Id));
            Assert.Equal("001.002", await _manager.GetCodeOrDefaultAsync(last.Id));
        }

        [Fact]
        public async Task Children_by_parent_id_are_direct_or_every_descendant()
        {
            var root = await CreateAsync("Root");
            var child = await CreateAsync("Child", root);
            var grandchild = await CreateAsync("Grandchild", child);
            await CreateAsync("Other root");

            Assert.Equal(new[] { child }, await _manager.FindChildrenAsync(root.Id));
            // Recursive results come in no set order, so they are sorted by Code before comparing.
            Assert.Equal(new[] { child, grandchild }, (await _manager.FindChildrenAsync(root.Id, true)).OrderBy(x => x.Code));
            // The cast picks the parent-id overload over the string one; null lists the two roots.
            Assert.Equal(2, (await _manager.FindChildrenAsync((long?)null)).Count);

            // A recursive search with no parent throws, even though the direct search from null
            // works.
            await Assert.ThrowsAsync<UserFriendlyException>(() => _manager.FindChildrenAsync((long?)null, true));
        }

        [Fact]
        public async Task Children_by_standard_code_are_found_in_their_tree()
        {
            var root = await CreateAsync("Root", standardCode: "root");
            var child = await CreateAsync("Child", root, "child");
            var grandchild = await CreateAsync("Grandchild", child, "grandchild");
            // A second tree, other, also has a child with StandardCode child, so the lookups below
            // must stay inside the root tree.
            await CreateAsync("Other child", await CreateAsync("Other root", standardCode: "other"), "child");

            Assert.Equal(new[] { child }, await _manager.FindChildrenAsync("root"));
            Assert.Equal(new[] { grandchild }, await _manager.FindChildrenAsync("root", "child"));
            // An unknown standardCode gives an empty list here, yet the recursive form below
            // throws.
            Assert.Empty(await _manager.FindChildrenAsync("root", "unknown"));
            Assert.Equal(new[] { child, grandchild }, (await _manager.FindChildrenAsync("root", recursive: true)).OrderBy(x => x.Code));
            Assert.Equal(new[] { grandchild }, await _manager.FindChildrenAsync("root", "child", true));

            await Assert.ThrowsAsync<UserFriendlyException>(() => _manager.FindChildrenAsync("root", "unknown", true));
        }
    }
}
