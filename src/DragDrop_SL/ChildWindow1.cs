/*
 * Lets the user move the selected items between two list boxes in a child window by drag and drop.
 * Both list boxes share the same four drag-drop handlers. OnDragQuery copies the source list box's
 * selection into a list and hands it over as the payload, with a visual cue. OnDropQuery accepts
 * any ListBox as a target. On drop, OnDropInfo adds the payload to the target's collection, and on
 * drag completion OnDragInfo removes it from the source's collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls.DragDrop;

namespace DragDrop_SL {
    public partial class ChildWindow1 : ChildWindow {

        public ChildWindow1() {
            InitializeComponent();

            this.listBox1.ItemsSource = new DataItems();
            // The second list starts empty, and it is an IList so the drop handler can add to it.
            this.listBox2.ItemsSource = new ObservableCollection<DataItem>();

            // The same handlers are attached to both list boxes, so items can move in either
            // direction.
            this.listBox1.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDropQuery));
            this.listBox1.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDragQuery));
            this.listBox1.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDropInfo));
            this.listBox1.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDragInfo));

            this.listBox2.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDropQuery));
            this.listBox2.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDragQuery));
            this.listBox2.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDropInfo));
            this.listBox2.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDragInfo));
        }

        private void OnDragInfo(object sender, DragDropEventArgs e) {
            // This removes each payload item from the ItemsSource of the ItemsControl that
            // contains the drag source, which completes the move.
            if (e.Options.Status == DragStatus.DragComplete) {
                ItemsControl itemsControl = e.Options.Source.FindItemsConrolParent();
                var sourceCollection = itemsControl.ItemsSource as System.Collections.IList;
                var items = e.Options.Payload as List<DataItem>;
                foreach (var item in items) {
                    sourceCollection.Remove(item);
                }
            }
        }

        private void OnDropInfo(object sender, DragDropEventArgs e) {
            FrameworkElement destination = e.Options.Destination;
            // Drops outside a ListBox add nothing here.
            if (e.Options.Status == DragStatus.DropComplete && destination is ListBox) {
                var destinationListBox = destination as ListBox;
                System.Collections.IList destinationCollection = destinationListBox.ItemsSource as System.Collections.IList;
                var items = e.Options.Payload as List<DataItem>;
                foreach (var item in items) {
                    destinationCollection.Add(item);
                }
            }
        }

        private void OnDropQuery(object sender, DragDropQueryEventArgs e) {
            FrameworkElement target = e.Options.Destination;
            // Any ListBox is accepted as a drop target.
            if (e.Options.Status == DragStatus.DropDestinationQuery && target is ListBox) {
                e.QueryResult = true;
                e.Handled = true;
            }
        }

        private void OnDragQuery(object sender, DragDropQueryEventArgs e) {
            // The Contains check registers this window only once, however many drags start.
            if (!RadDragAndDropManager.Options.ParticipatingVisualRoots.Contains(this)) {
                RadDragAndDropManager.Options.ParticipatingVisualRoots.Add(this);
            }

            if (e.Options.Status == DragStatus.DragQuery) {
                FrameworkElement source = e.Options.Source;
                var listBox = source.FindItemsConrolParent() as ListBox;
                // The selection is copied into a separate list, so the payload stays fixed even if
                // the list box's selection changes later.
                List<DataItem> selectedItems = new List<DataItem>();
                foreach (var item in listBox.SelectedItems) {
                    selectedItems.Add(item as DataItem);
                }

                // The drag cue shows the selected items rendered with the window's
                // DataItemTemplate resource.
                var payloadItemsControl = new ItemsControl();
                payloadItemsControl.ItemTemplate = this.Resources["DataItemTemplate"] as DataTemplate;
                payloadItemsControl.ItemsSource = selectedItems;

                e.Options.DragCue = payloadItemsControl;
                e.Options.Payload = selectedItems;
            }

            // The query is accepted for every status, not only DragQuery.
            e.QueryResult = true;
            e.Handled = true;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult on a ChildWindow closes it and reports acceptance.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            // This closes the window and reports cancellation.
            this.DialogResult = false;
        }
    }
}
