/*
 * Checks how two ObjectSpace instances opened on the same library file interact. With true as
 * Open's third argument, both may open it read-write. HasRemoteChanges turns true only after the
 * other side saves, and Refresh pulls in saved edits, additions and removals while keeping local
 * unsaved edits. Without it, a second Open is refused with IOException in either mode until the
 * first space closes, and Refresh throws. Library, Open, NewSpace and Reopen come from
 * StoreTestBase.
 */
namespace MP.Karvonite.Tests.Store {
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    public sealed class ConcurrencyTests : StoreTestBase {
        [Fact]
        public void TwoSpaces_RefreshBringsInWhatTheOtherSaved() {
            string path = Library(new Item { S = "a" }, new Item { S = "b" });
            ObjectSpace one = Open(path, ObjectSpaceOpenMode.ReadWrite, true), two = Open(path, ObjectSpaceOpenMode.ReadWrite, true);
            // a1 and a2 are separate objects for the same stored item, one per space; a2 is read
            // later to show that Refresh updates it in place.
            Item a1 = one.Cast<Item>().First(), a2 = two.Cast<Item>().First();
            a1.S = "changed";
            a1.Ref = new Item { S = "reached" };
            one.Remove(one.Cast<Item>().Last());
            one.Add(new Item { S = "new" });
            // Unsaved edits in one are not visible to two; only Save turns them into remote
            // changes.
            Assert.False(two.HasRemoteChanges());
            one.Save();
            Assert.True(two.HasRemoteChanges());
            two.Refresh();
            Assert.False(two.HasRemoteChanges());
            Assert.Equal("changed", a2.S);
            // The object reached through Ref was stored by Save without ever being added, and
            // Refresh links it into two.
            Assert.Equal("reached", a2.Ref.S);
            // After Refresh, "b" is gone, "new" has arrived and "a" reads "changed"; OrderBy keeps
            // the test from relying on enumeration order.
            Assert.Equal(new[] { "changed", "new" }, two.Cast<Item>().Select(i => i.S).OrderBy(s => s));
            one.Close();
            two.Close();
        }

        [Fact]
        public void Refresh_KeepsLocalUnsavedChanges() {
            string path = Library(new Item { S = "a" }, new Item { S = "b" });
            ObjectSpace one = Open(path, ObjectSpaceOpenMode.ReadWrite, true), two = Open(path, ObjectSpaceOpenMode.ReadWrite, true);
            foreach (Item item in one) item.S = "remote " + item.S;
            one.Save();
            Item a2 = two.Cast<Item>().First(), b2 = two.Cast<Item>().Last();
            a2.S = "local";
            two.Refresh();
            // a2 was edited locally and not saved, so "local" wins over one's "remote a"; b2 was
            // untouched and takes the saved "remote b".
            Assert.Equal("local", a2.S);
            Assert.Equal("remote b", b2.S);
            // The kept local edit still counts as unsaved after Refresh.
            Assert.True(two.HasChanges());
            two.Save();
            one.Close();
            two.Close();
            Assert.Equal(new[] { "local", "remote b" }, Reopen(path).Select(i => i.S));
        }

        [Fact]
        public void BothSpacesSavingNewObjects_GetDistinctIdsAndBothSurvive() {
            string path = Library();
            ObjectSpace one = Open(path, ObjectSpaceOpenMode.ReadWrite, true), two = Open(path, ObjectSpaceOpenMode.ReadWrite, true);
            one.Add(new Item { S = "one" });
            two.Add(new Item { S = "two" });
            one.Save();
            // two saves after one without refreshing first, and the save still succeeds; with
            // distinct ids, neither new item overwrites the other.
            two.Save();
            Assert.True(two.HasRemoteChanges());
            two.Refresh();
            // Two items: two's own plus the one brought in from one's save.
            Assert.Equal(2, two.Count);
            one.Close();
            two.Close();
            Assert.Equal(new[] { "one", "two" }, Reopen(path).Select(i => i.S).OrderBy(s => s));
        }

        [Fact]
        public void WithoutConcurrency_SecondOpenRefusedAndRefreshThrows() {
            string path = Library();
            ObjectSpace one = Open(path, ObjectSpaceOpenMode.ReadWrite), two = NewSpace();
            Assert.Throws<IOException>(() => two.Open(path, ObjectSpaceOpenMode.ReadWrite));
            Assert.Throws<IOException>(() => two.Open(path, ObjectSpaceOpenMode.ReadOnly));
            Assert.Equal(ObjectSpaceState.Closed, two.State);
            // Refresh throws InvalidOperationException for a space opened without the third
            // argument, even while it is open read-write.
            Assert.Throws<InvalidOperationException>(() => one.Refresh());
            one.Close();
            // Once one has closed, the file can be opened again.
            two.Open(path, ObjectSpaceOpenMode.ReadWrite);
            two.Close();
        }
    }
}
