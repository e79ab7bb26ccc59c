/*
 * Defines a text-only item whose ToString gives back its text, and an observable collection that
 * fills itself with ten such items, "Item 1" through "Item 10".
 */
using System.Collections.ObjectModel;

namespace DragDrop_SL {
    public class DataItem {
        private readonly string text;

        public DataItem(string text) {
            this.text = text;
        }

        public override string ToString() {
            return this.text;
        }
    }

    public class DataItems : ObservableCollection<DataItem> {
        public DataItems() {
            for (int i = 1; i <= 10; i++) {
                this.Add(new DataItem("Item " + i));
            }
        }
    }
}
