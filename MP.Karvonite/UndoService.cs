namespace MP.Karvonite {
    using System.Collections.Generic;
    using System.Linq;
    using MP.Karvonite.PersistenceBoundaries;
    
    /// <summary>
    /// Keeps the undo and redo stacks of change blocks. Nested BeginChange and EndChange pairs
    /// add to one block, which the outermost EndChange puts on the undo stack.
    /// </summary>
    internal sealed class UndoService {
        
        private readonly PersistenceModel persistenceModel;
        
        private readonly Stack<ChangeBlock> undoBlocks = new Stack<ChangeBlock>();
        
        private readonly Stack<ChangeBlock> redoBlocks = new Stack<ChangeBlock>();
        
        private ChangeBlock openBlock;
        
        private int nestingLevel;
        
        internal UndoService(PersistenceModel persistenceModel) {
            this.persistenceModel = persistenceModel;
        }
        
        internal void AddChange(Change change) {
            this.openBlock.AddChange(change);
        }
        
        /// <summary>
        /// The outermost call opens the block and names it; every call keeps the current values
        /// of its items in the open block.
        /// </summary>
        internal void BeginChange(string description, object[] items) {
            if ((this.nestingLevel == 0)) {
                this.openBlock = new ChangeBlock(this, description);
            }
            if ((items != null)) {
                foreach (object item in items) {
                    this.persistenceModel.CheckObject(item);
                    this.openBlock.AddChange(new ObjectChange(this.persistenceModel.Classes.Find(item.GetType()), item));
                }
            }
            this.nestingLevel++;
        }
        
        internal bool CanRedo {
            get {
                return (this.redoBlocks.Count > 0);
            }
        }
        
        internal bool CanUndo {
            get {
                return (this.undoBlocks.Count > 0);
            }
        }
        
        internal void Clear() {
            this.undoBlocks.Clear();
            this.redoBlocks.Clear();
        }
        
        /// <summary>
        /// The outermost call puts the block on the undo stack and empties the redo stack.
        /// </summary>
        internal void EndChange(EndChangeAction endChangeAction) {
            if ((this.nestingLevel == 0)) {
                throw new System.InvalidOperationException("No change block is open.");
            }
            this.nestingLevel--;
            if ((this.nestingLevel == 0)) {
                this.undoBlocks.Push(this.openBlock);
                this.redoBlocks.Clear();
                this.openBlock = null;
            }
        }
        
        /// <summary>
        /// Descriptions of the redo blocks, newest first.
        /// </summary>
        internal string[] GetRedoList() {
            return this.redoBlocks.Select(block => block.Description).ToArray();
        }
        
        /// <summary>
        /// Descriptions of the undo blocks, newest first.
        /// </summary>
        internal string[] GetUndoList() {
            return this.undoBlocks.Select(block => block.Description).ToArray();
        }
        
        internal int NestingLevel {
            get {
                return this.nestingLevel;
            }
        }
        
        internal void Redo(bool discardBlock) {
            this.Move(this.redoBlocks, this.undoBlocks, discardBlock);
        }
        
        internal void Undo(bool discardBlock) {
            this.Move(this.undoBlocks, this.redoBlocks, discardBlock);
        }
        
        /// <summary>
        /// Takes the newest block from one stack, keeps a clone of its objects as they are now,
        /// undoes it, and puts the clone on the other stack unless discardBlock.
        /// </summary>
        private void Move(Stack<ChangeBlock> from, Stack<ChangeBlock> to, bool discardBlock) {
            if ((this.nestingLevel > 0)) {
                throw new System.InvalidOperationException("A change block is open.");
            }
            if ((from.Count == 0)) {
                throw new System.InvalidOperationException("There is no change block to take.");
            }
            ChangeBlock changeBlock = from.Pop();
            ChangeBlock clone = changeBlock.Clone();
            changeBlock.Undo();
            if ((discardBlock == false)) {
                to.Push(clone);
            }
        }
    }
}
