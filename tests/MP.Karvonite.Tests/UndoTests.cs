/*
 * Tests undo and redo on an object space: each test instance makes a fresh library and opens it
 * read-write, changes Note objects inside BeginChange/EndChange blocks, then walks the undo and
 * redo stacks and checks field values, list contents and stack listings. Dispose closes the space
 * before deleting the folder. Objects added outside a block are not undo steps, as the first
 * test's empty undo stack after two undos shows.
 */
namespace MP.Karvonite.Tests.Undo {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Xunit;

    public sealed class UndoTests : IDisposable {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string path;
        private readonly ObjectSpace space = new ObjectSpace("UndoModel", "KarvoniteTests");

        public UndoTests() {
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, "undo.lib");
            space.CreateObjectLibrary(path, ExistingFileAction.Overwrite);
            space.Open(path, ObjectSpaceOpenMode.ReadWrite);
        }

        public void Dispose() {
            space.Close();
            Directory.Delete(folder, true);
        }

        private Note AddNote(int number, params string[] tags) {
            Note note = new Note { Number = number, Text = "t" + number };
            note.Tags.AddRange(tags);
            space.Add(note);
            return note;
        }

        /// <summary>
        /// One block records the note's state at BeginChange; the four changes, including the
        /// in-place append to Tags, then undo or redo as one step under the description.
        /// </summary>
        private void Edit(string description, Note note, int number, string tag, Note link) {
            space.BeginChange(description, note);
            note.Number = number;
            note.Text = "t" + number;
            note.Tags.Add(tag);
            note.Link = link;
            space.EndChange();
        }

        [Fact]
        public void UndoRedoPutsValuesBackAndForth() {
            Note note = AddNote(1, "a");
            Note other = AddNote(9);
            // Kept to check that undo restores the list's contents into the same List instance.
            List<string> tags = note.Tags;
            Edit("first", note, 2, "b", other);
            Edit("second", note, 3, "c", null);
            // GetUndoList lists the newest block first, and GetRedoList the block Redo would apply
            // first: after two undos that is first, then second.
            Assert.Equal(new[] { "second", "first" }, space.GetUndoList());
            Assert.False(space.CanRedo);

            space.Undo();
            space.Undo();
            Assert.Equal(1, note.Number);
            Assert.Equal("t1", note.Text);
            Assert.Null(note.Link);
            Assert.Same(tags, note.Tags);
            Assert.Equal(new[] { "a" }, note.Tags);
            Assert.False(space.CanUndo);
            Assert.True(space.CanRedo);
            Assert.Equal(new[] { "first", "second" }, space.GetRedoList());

            space.Redo();
            Assert.Equal(2, note.Number);
            Assert.Same(other, note.Link);
            Assert.Equal(new[] { "a", "b" }, note.Tags);
            Assert.Equal(new[] { "first" }, space.GetUndoList());
            Assert.Equal(new[] { "second" }, space.GetRedoList());

            // A new block empties the redo stack.
            Edit("third", note, 4, "d", null);
            Assert.False(space.CanRedo);
            Assert.Equal(new[] { "third", "first" }, space.GetUndoList());
        }

        [Fact]
        public void UndoBringsBackRemovedObject() {
            Note note = AddNote(1);
            space.BeginChange("remove");
            Assert.True(space.Remove(note));
            space.EndChange();
            Assert.DoesNotContain(note, space);

            space.Undo();
            Assert.Same(note, Assert.Single(space));
        }

        [Fact]
        public void NestedBlocksMakeOneBlock() {
            Note a = AddNote(1);
            Note b = AddNote(2);
            // BeginChange returns the nesting depth. Only the outer EndChange pushes a step, and
            // undoing it restores a and b to their values before the outer block, so a returns to
            // 1, not 10; listing a twice is accepted.
            Assert.Equal(1, space.BeginChange("outer", a));
            a.Number = 10;
            Assert.Equal(2, space.BeginChange("inner", b, a));
            a.Number = 11;
            b.Number = 20;
            space.EndChange();
            Assert.False(space.CanUndo);
            space.EndChange();
            Assert.Equal(new[] { "outer" }, space.GetUndoList());

            space.Undo();
            Assert.Equal(1, a.Number);
            Assert.Equal(2, b.Number);
        }

        [Fact]
        public void DiscardBlockDropsTheBlock() {
            Note note = AddNote(1);
            Edit("edit", note, 2, "b", null);
            // Undo(true) reverts and drops the block, leaving nothing to redo; Redo(true)
            // reapplies and drops it, leaving both stacks empty.
            space.Undo(true);
            Assert.Equal(1, note.Number);
            Assert.False(space.CanRedo);

            Edit("edit", note, 2, "b", null);
            space.Undo();
            space.Redo(true);
            Assert.Equal(2, note.Number);
            Assert.False(space.CanUndo);
            Assert.False(space.CanRedo);
        }

        [Fact]
        public void NothingToTakeOrOpenBlockThrows() {
            // With nothing to take, Undo and Redo throw, as does EndChange with no open block.
            Assert.Throws<InvalidOperationException>(() => space.Undo());
            Assert.Throws<InvalidOperationException>(() => space.Redo());
            Assert.Throws<InvalidOperationException>(() => space.EndChange());

            Note note = AddNote(1);
            Edit("edit", note, 2, "b", null);
            space.Undo();
            // An open block makes Undo and Redo throw even though a redo is waiting.
            space.BeginChange("open");
            Assert.Throws<InvalidOperationException>(() => space.Undo());
            Assert.Throws<InvalidOperationException>(() => space.Redo());
            Assert.Throws<ArgumentException>(() => space.BeginChange("bad", "not a model object"));
        }

        [Fact]
        public void UndoneValuesSurviveSaveAndReopen() {
            Note note = AddNote(1, "a");
            space.Save();
            Edit("edit", note, 2, "b", null);
            space.Save();
            space.Undo();
            // An undo is an ordinary change: it marks the space changed and is saved like any
            // edit, so the reopened note has its first values.
            Assert.True(space.HasChanges());
            space.Save();
            space.Close();

            space.Open(path, ObjectSpaceOpenMode.ReadWrite);
            Note read = space.Cast<Note>().Single();
            Assert.Equal(1, read.Number);
            Assert.Equal("t1", read.Text);
            Assert.Equal(new[] { "a" }, read.Tags);
        }
    }
}
