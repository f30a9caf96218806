/*
 * Groups the Change records of one undoable step under a description, pushing them onto a stack;
 * Undo replays that stack and Clone builds a new block for the same UndoService.
 */
namespace MP.Karvonite {
    using System.Collections.Generic;
    using System.Linq;
    
    internal sealed class ChangeBlock {
        
        private readonly UndoService undoEngine;
        
        /// <summary>
        /// Enumerating a Stack yields the most recent push first, and both Undo and Clone depend on
        /// that order.
        /// </summary>
        private readonly Stack<Change> changes = new Stack<Change>();
        
        internal readonly string Description;
        
        internal ChangeBlock(UndoService undoEngine, string description) {
            this.undoEngine = undoEngine;
            this.Description = description;
        }
        
        internal void AddChange(Change change) {
            this.changes.Push(change);
        }
        
        internal int ChangeCount {
            get {
                return changes.Count;
            }
        }
        
        internal ChangeBlock Clone() {
            ChangeBlock changeBlock = new ChangeBlock(this.undoEngine, this.Description);
            // Reverse walks the changes oldest first, so pushing them in that order keeps the
            // clone's stack order. Only ObjectChange entries are copied, each rebuilt from its
            // PersistentClass and Instance.
            foreach (Change change in changes.Reverse()) {
                ObjectChange objectChange = change as ObjectChange;
                if ((objectChange != null))
                {
                    changeBlock.AddChange(new ObjectChange(objectChange.PersistentClass, objectChange.Instance));
                }
            }
            return changeBlock;
        }
        
        /// <summary>
        /// Undoes newest first.
        /// </summary>
        internal void Undo() {
            foreach (Change change in changes) {
                change.Undo();
            }
        }
    }
}
