/*
 * Model class for the undo tests; Tags starts empty so callers append directly.
 */
namespace MP.Karvonite.Tests.Undo {
    using System.Collections.Generic;

    public class Note {
        public int Number;
        public string Text;
        public List<string> Tags = new List<string>();
        public Note Link { get; set; }
    }
}
