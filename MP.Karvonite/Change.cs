/*
 * Base for undoable changes; Undo forwards to the subclass's UndoCore.
 */
namespace MP.Karvonite {
    
    internal abstract class Change {
        
        protected abstract void UndoCore();

        internal void Undo() {
            UndoCore();
        }
    }
}
