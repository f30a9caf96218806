/*
 * Exercises a persistent object space end to end: tests build library files in a per-test
 * temporary folder, reopen them, and assert on state, root-collection behaviour, change tracking
 * and what comes back from disk. StoreTestBase owns that folder and the helpers: Library creates,
 * fills, saves and closes a library, Open opens one in a chosen mode, and Reopen reads its roots
 * and closes again.
 */
namespace MP.Karvonite.Tests.Store {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Xunit;

    /// <summary>A temp folder per test, deleted afterwards, and the ways the tests open libraries.</summary>
    public abstract class StoreTestBase : IDisposable {
        /// <summary>
        /// Created as the instance is built, which xUnit does once per test, and removed again by
        /// Dispose after the test.
        /// </summary>
        protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() { Directory.Delete(Folder, true); }

        /// <summary>
        /// A library is refused on Open when it was made under another model name, as the
        /// other-model test checks.
        /// </summary>
        protected static ObjectSpace NewSpace() { return new ObjectSpace("StoreModel", "KarvoniteTests"); }

        /// <summary>
        /// Roots are added in the given order, which tests read back through First, Last and
        /// sequence comparisons; the random name means Abort never meets an existing file.
        /// </summary>
        protected string Library(params object[] items) {
            string path = Path.Combine(Folder, Path.GetRandomFileName());
            ObjectSpace space = NewSpace();
            space.CreateObjectLibrary(path, ExistingFileAction.Abort);
            space.Open(path, ObjectSpaceOpenMode.ReadWrite);
            foreach (object item in items) space.Add(item);
            space.Save();
            space.Close();
            return path;
        }

        protected static ObjectSpace Open(string path, ObjectSpaceOpenMode mode, bool concurrency = false) {
            ObjectSpace space = NewSpace();
            space.EnableConcurrency = concurrency;
            space.Open(path, mode);
            return space;
        }

        /// <summary>
        /// Roots are copied out before Close and stay readable afterwards; Cast throws if any root
        /// is not an Item.
        /// </summary>
        protected static List<Item> Reopen(string path) {
            ObjectSpace space = Open(path, ObjectSpaceOpenMode.ReadOnly);
            List<Item> items = space.Cast<Item>().ToList();
            space.Close();
            return items;
        }
    }

    public sealed class StorageTests : StoreTestBase {
        /// <summary>
        /// Requires a final 100 and a strict rise, e.g. 0, 40, 100 passes but 0, 40, 40, 100 fails;
        /// an empty list fails on Last.
        /// </summary>
        static void AssertRising(List<int> progress) {
            Assert.Equal(100, progress.Last());
            for (int i = 1; i < progress.Count; i++) Assert.True(progress[i - 1] < progress[i] && progress[i - 1] >= 0);
        }

        /// <summary>
        /// Joins every scalar field so one Assert.Equal covers them; R keeps float and double
        /// exact, the int cast shows char.MinValue as 0, and a null S becomes the word null since
        /// string.Join writes null as empty.
        /// </summary>
        static string Flat(Item i) {
            return string.Join("|", i.B, i.U8, i.I8, (int)i.C, i.I16, i.U16, i.I32, i.U32, i.I64, i.U64, i.F.ToString("R"),
                i.D.ToString("R"), i.M, i.S ?? "null", i.Shade, i.Age);
        }

        [Fact]
        public void CreateOpenSaveClose_ObjectsComeBackAndStateFollows() {
            string path = Path.Combine(Folder, "a.lib");
            ObjectSpace space = NewSpace();
            space.CreateObjectLibrary(path, ExistingFileAction.Abort);
            space.Open(path, ObjectSpaceOpenMode.ReadWrite);
            Assert.Equal(ObjectSpaceState.Open, space.State);
            Assert.Equal(path, space.FileName);
            Assert.False(space.IsReadOnly);
            space.Add(new Item { S = "one", Age = 3 });
            space.Save();
            space.Close();
            // A second Close on a closed space does not throw.
            space.Close();
            Assert.Equal(ObjectSpaceState.Closed, space.State);
            Assert.Null(space.FileName);
            List<int> progress = new List<int>();
            // The same instance reopens after Close, and the progress callback passed here is
            // called during the read.
            space.Open(path, ObjectSpaceOpenMode.ReadOnly, progress.Add);
            Assert.True(space.IsReadOnly);
            Item item = Assert.IsType<Item>(Assert.Single(space));
            Assert.Equal("one", item.S);
            Assert.Equal(3, item.Age);
            AssertRising(progress);
            space.Close();
        }

        [Fact]
        public void CreateObjectLibrary_AbortRefusesExistingFileAndOverwriteReplacesIt() {
            string path = Library(new Item());
            ObjectSpace space = NewSpace();
            // Abort throws IOException and leaves the stored item in place; Overwrite replaces the
            // file with an empty library.
            Assert.Throws<IOException>(() => space.CreateObjectLibrary(path, ExistingFileAction.Abort));
            Assert.Single(Reopen(path));
            space.CreateObjectLibrary(path, ExistingFileAction.Overwrite);
            Assert.Empty(Reopen(path));
        }

        [Fact]
        public void Open_RefusesLibraryOfAnotherModelAndStaysClosed() {
            string path = Path.Combine(Folder, "other.lib");
            new ObjectSpace("StoreOther", "KarvoniteTests").CreateObjectLibrary(path, ExistingFileAction.Abort);
            ObjectSpace space = NewSpace();
            Assert.Throws<InvalidDataException>(() => space.Open(path, ObjectSpaceOpenMode.ReadWrite));
            Assert.Equal(ObjectSpaceState.Closed, space.State);
            // Succeeds only if the failed Open released its handle on the file.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void Collection_AddRemoveContainsCountCopyToClear() {
            ObjectSpace space = Open(Library(), ObjectSpaceOpenMode.ReadWrite);
            // reached is only referenced from a, never added, so Contains is false for it: the
            // collection holds roots alone.
            Item reached = new Item(), a = new Item { Ref = reached }, b = new Item();
            space.Add(a);
            space.Add(b);
            Assert.Equal(new[] { a, b }, space.Cast<Item>());
            Assert.True(space.Contains(a));
            Assert.False(space.Contains(reached));
            Assert.True(space.Remove(a));
            Assert.False(space.Remove(a));
            Assert.Equal(1, space.Count);
            object[] copy = new object[2];
            space.CopyTo(copy, 1);
            Assert.Same(b, copy[1]);
            // A string is not a model class, so Add rejects it.
            Assert.Throws<ArgumentException>(() => space.Add("not a model class"));
            space.Clear();
            Assert.Empty(new List<object>(space));
            space.Close();
        }

        [Fact]
        public void ReadOnlySpace_RefusesChangesAndSharesReading() {
            string path = Library(new Item());
            ObjectSpace space = Open(path, ObjectSpaceOpenMode.ReadOnly);
            object stored = space.Single();
            // Each mutating call throws on a read-only space, and Reopen adds a second reader
            // while this one is open.
            Assert.Throws<InvalidOperationException>(() => space.Add(new Item()));
            Assert.Throws<InvalidOperationException>(() => space.Remove(stored));
            Assert.Throws<InvalidOperationException>(() => space.Clear());
            Assert.Throws<InvalidOperationException>(() => space.Save());
            Assert.Single(Reopen(path));
            space.Close();
        }

        [Fact]
        public void HasChanges_AfterEachKindOfChangeAndNotAfterSave() {
            ObjectSpace space = Open(Library(), ObjectSpaceOpenMode.ReadWrite);
            Item item = new Item();
            Assert.False(space.HasChanges());
            // Saving after each change gives the next a clean start; the order matters, since the
            // element edit and the append need the list set first.
            Action<Action> changeThenSave = change => {
                change();
                Assert.True(space.HasChanges());
                space.Save();
                Assert.False(space.HasChanges());
            };
            changeThenSave(() => space.Add(item));
            changeThenSave(() => item.S = "x");
            changeThenSave(() => item.Children = new List<Item> { new Item() });
            changeThenSave(() => item.Children[0].I32 = 5);
            changeThenSave(() => item.Children.Add(new Item()));
            changeThenSave(() => space.Remove(item));
            space.Close();
        }

        [Fact]
        public void RoundTrip_KeepsEveryKindEdgeValuesSharedReferencesCyclesAndSubclasses() {
            Special shared = new Special { Extra = "sub" };
            // min takes each type's lowest value, leaving B and the unsigned fields at defaults
            // that already are; Tags holds a null and non-ASCII text, Numbers an empty array.
            Item min = new Item {
                U8 = byte.MinValue, I8 = sbyte.MinValue, C = char.MinValue, I16 = short.MinValue, I32 = int.MinValue,
                I64 = long.MinValue, F = float.MinValue, D = double.MinValue, M = decimal.MinValue, S = "", Shade = Shade.Dark,
                Age = -1, Ref = shared, Numbers = new int[0], Tags = new List<string> { null, "\u00fc\u4e2d" },
                Children = new List<Item> { shared }, Spots = new List<Spot> { new Spot { X = 1, Link = shared } },
                Map = new Dictionary<Shade, Item> { { Shade.Light, shared } }, Spot = new Spot { X = -2 } };
            Item max = new Item {
                B = true, U8 = byte.MaxValue, I8 = sbyte.MaxValue, C = char.MaxValue, I16 = short.MaxValue, U16 = ushort.MaxValue,
                I32 = int.MaxValue, U32 = uint.MaxValue, I64 = long.MaxValue, U64 = ulong.MaxValue, F = float.MaxValue,
                D = double.MaxValue, M = decimal.MaxValue, S = "text", Shade = Shade.Light, Age = int.MaxValue, Ref = shared,
                Numbers = new[] { int.MinValue, 0, int.MaxValue } };
            // Closes the cycle max, shared, max, so identity must survive a cycle.
            shared.Ref = max;
            ObjectSpace space = Open(Library(min, max), ObjectSpaceOpenMode.ReadWrite);
            Assert.False(space.HasChanges());
            Item min2 = (Item)space.First(), max2 = (Item)space.Last();
            Assert.Equal(Flat(min), Flat(min2));
            Assert.Equal(Flat(max), Flat(max2));
            // shared returns as Special with Extra set and inherited S null, and as one instance
            // at all five places that referred to it.
            Special shared2 = Assert.IsType<Special>(min2.Ref);
            Assert.Equal("sub", shared2.Extra);
            Assert.Null(shared2.S);
            Assert.Same(shared2, max2.Ref);
            Assert.Same(max2, shared2.Ref);
            Assert.Same(shared2, min2.Children.Single());
            Assert.Same(shared2, min2.Map[Shade.Light]);
            Assert.Same(shared2, min2.Spots.Single().Link);
            Assert.Equal(1, min2.Spots.Single().X);
            Assert.Equal(-2, min2.Spot.X);
            Assert.Null(min2.Spot.Link);
            Assert.Equal(new[] { null, "\u00fc\u4e2d" }, min2.Tags);
            // An empty array stays empty and not null, while max's never-set Tags and Map stay
            // null.
            Assert.Empty(min2.Numbers);
            Assert.Equal(max.Numbers, max2.Numbers);
            Assert.Null(max2.Tags);
            Assert.Null(max2.Map);
            space.Close();
        }

        [Fact]
        public void Save_DropsObjectsNoLongerReached() {
            // shared is reached from both roots and the item named only solely from removed, so
            // once the second root goes only kept and shared should be stored.
            Item shared = new Item { S = "shared" }, only = new Item { S = "only" };
            Item kept = new Item { S = "kept", Ref = shared }, removed = new Item { S = "removed", Ref = shared, Children = new List<Item> { only } };
            string path = Library(kept, removed);
            ObjectSpace space = Open(path, ObjectSpaceOpenMode.ReadWrite);
            space.Remove(space.Cast<Item>().Last());
            space.Save();
            space.Close();
            space.Open(path, ObjectSpaceOpenMode.ReadOnly);
            // Reads the non-public processor field to list every stored object, roots or not; if
            // that field is renamed, GetField returns null and this line throws.
            object processor = typeof(ObjectSpace).GetField("processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(space);
            IEnumerable<object> stored = ((ObjectSlotProcessor)processor).EnumerateObjects(ObjectSlotFilter.All);
            Assert.Equal(new[] { "kept", "shared" }, stored.Cast<Item>().Select(i => i.S).OrderBy(s => s));
            space.Close();
        }

        [Fact]
        public void Dump_WritesTheItemsToANewLibraryWithProgress() {
            string path = Path.Combine(Folder, "dump.lib");
            ObjectSpace space = NewSpace();
            List<int> progress = new List<int>();
            // Dump needs no open library: it writes the items to a new file in order, reports
            // progress and leaves the space Closed.
            space.Dump(path, new[] { new Item { S = "a" }, new Item { S = "b" }, new Item { S = "c" } }, progress.Add);
            Assert.Equal(ObjectSpaceState.Closed, space.State);
            AssertRising(progress);
            Assert.Equal(new[] { "a", "b", "c" }, Reopen(path).Select(i => i.S));
        }

        [Fact]
        public void CompactObjectLibrary_ShrinksDeadRecordsAndKeepsObjects() {
            Item item = new Item();
            string path = Library(item);
            ObjectSpace space = Open(path, ObjectSpaceOpenMode.ReadWrite);
            Item stored = (Item)space.Single();
            // Five saves of a new 3000-character value; compaction must then shrink the file yet
            // keep the last value, all e.
            for (char c = 'a'; c <= 'e'; c++) {
                stored.S = new string(c, 3000);
                space.Save();
            }
            space.Close();
            long before = new FileInfo(path).Length;
            space.CompactObjectLibrary(path);
            Assert.True(new FileInfo(path).Length < before);
            Assert.Equal(new string('e', 3000), Reopen(path).Single().S);
            // No extra file is left beside the compacted library.
            Assert.Single(Directory.GetFiles(Folder));
        }
    }
}
