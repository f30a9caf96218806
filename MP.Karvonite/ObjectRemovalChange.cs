/*
 * Records a removed object, so that undoing the change adds the object back through the
 * ObjectSlotProcessor given at construction.
 */
namespace MP.Karvonite {
    
    internal sealed class ObjectRemovalChange : Change {
        
        private readonly ObjectSlotProcessor processor;

        private readonly object item;
        
        internal ObjectRemovalChange(ObjectSlotProcessor processor, object item) {
            this.processor = processor;
            this.item = item;
        }
        
        protected override void UndoCore() {
            processor.Add(item);
        }
    }
}
