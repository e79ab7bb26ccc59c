// Stand-in for Telerik's Telerik.Windows.Controls, with only what DragDrop_SL calls: drags an
// AllowDrag element with the mouse, drops it on an AllowDrop element and raises the events.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows {
    public class RoutedEvent {
        internal readonly Dictionary<DependencyObject, Delegate> Handlers = new Dictionary<DependencyObject, Delegate>();
    }

    public static class RoutedEventExtensions {
        public static void AddHandler(this UIElement element, RoutedEvent routedEvent, Delegate handler) {
            Delegate handlers;
            routedEvent.Handlers.TryGetValue(element, out handlers);
            routedEvent.Handlers[element] = Delegate.Combine(handlers, handler);
        }
    }
}

namespace Telerik.Windows.Controls.DragDrop {
    public enum DragStatus { DragQuery, DropDestinationQuery, DropComplete, DragComplete }

    public class DragDropOptions {
        private readonly List<UIElement> participatingVisualRoots = new List<UIElement>();

        public DragStatus Status { get; set; }
        public FrameworkElement Source { get; set; }
        public FrameworkElement Destination { get; set; }
        public object Payload { get; set; }
        public object DragCue { get; set; }

        public IList<UIElement> ParticipatingVisualRoots {
            get { return this.participatingVisualRoots; }
        }
    }

    public class DragDropEventArgs : EventArgs {
        public DragDropOptions Options { get; set; }
        public bool Handled { get; set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs {
        public bool? QueryResult { get; set; }
    }

    public static class RadDragAndDropManager {
        public static readonly RoutedEvent DragQueryEvent = new RoutedEvent();
        public static readonly RoutedEvent DropQueryEvent = new RoutedEvent();
        /// <summary>
        /// This stub raises DragInfoEvent and DropInfoEvent only after a drop is accepted, with
        /// DragComplete and DropComplete. Telerik's manager also raises them throughout the drag
        /// with further statuses, such as DragInProgress and DropPossible, which this stub's
        /// DragStatus enum does not have.
        /// </summary>
        public static readonly RoutedEvent DragInfoEvent = new RoutedEvent();
        public static readonly RoutedEvent DropInfoEvent = new RoutedEvent();

        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached(
            "AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDragChanged));
        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.RegisterAttached(
            "AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        public static readonly DragDropOptions Options = new DragDropOptions();
        private static Point dragStart;
        // Open while a drag is on.
        private static Popup cue;

        public static bool GetAllowDrag(DependencyObject element) {
            return (bool)element.GetValue(AllowDragProperty);
        }

        public static void SetAllowDrag(DependencyObject element, bool value) {
            element.SetValue(AllowDragProperty, value);
        }

        public static bool GetAllowDrop(DependencyObject element) {
            return (bool)element.GetValue(AllowDropProperty);
        }

        public static void SetAllowDrop(DependencyObject element, bool value) {
            element.SetValue(AllowDropProperty, value);
        }

        private static void OnAllowDragChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            UIElement element = d as UIElement;
            if (element != null && (bool)e.NewValue) {
                element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), true);
                element.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp), true);
                element.MouseMove += OnMouseMove;
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            Options.Source = (FrameworkElement)sender;
            dragStart = e.GetPosition(null);
            Options.Source.CaptureMouse();
        }

        private static void OnMouseMove(object sender, MouseEventArgs e) {
            if (Options.Source != sender) {
                return;
            }
            Point position = e.GetPosition(null);
            if (cue == null) {
                if (Math.Abs(position.X - dragStart.X) + Math.Abs(position.Y - dragStart.Y) < 4) {
                    return;
                }
                if (!Query(DragQueryEvent, DragStatus.DragQuery, Options.Source)) {
                    EndDrag();
                    return;
                }
                cue = new Popup { Child = Options.DragCue as UIElement, IsHitTestVisible = false, IsOpen = true };
            }
            cue.HorizontalOffset = position.X;
            cue.VerticalOffset = position.Y;
        }

        private static void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (Options.Source != sender) {
                return;
            }
            if (cue != null) {
                Options.Destination = FindDropTarget(e.GetPosition(null));
                if (Options.Destination != null && Query(DropQueryEvent, DragStatus.DropDestinationQuery, Options.Destination)) {
                    Raise(DropInfoEvent, DragStatus.DropComplete, Options.Destination, new DragDropEventArgs());
                    Raise(DragInfoEvent, DragStatus.DragComplete, Options.Source, new DragDropEventArgs());
                }
            }
            EndDrag();
        }

        // A ChildWindow lives in a popup, outside the RootVisual.
        private static FrameworkElement FindDropTarget(Point position) {
            List<UIElement> roots = new List<UIElement>(Options.ParticipatingVisualRoots);
            roots.Add(Application.Current.RootVisual);
            foreach (UIElement root in roots) {
                foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(position, root)) {
                    if (GetAllowDrop(element)) {
                        return element as FrameworkElement;
                    }
                }
            }
            return null;
        }

        private static bool Query(RoutedEvent routedEvent, DragStatus status, DependencyObject element) {
            DragDropQueryEventArgs args = new DragDropQueryEventArgs();
            Raise(routedEvent, status, element, args);
            return args.QueryResult == true;
        }

        // Up the visual tree until a handler sets Handled.
        private static void Raise<T>(RoutedEvent routedEvent, DragStatus status, DependencyObject element, T args) where T : DragDropEventArgs {
            Options.Status = status;
            args.Options = Options;
            for (; element != null && !args.Handled; element = VisualTreeHelper.GetParent(element)) {
                Delegate handlers;
                if (routedEvent.Handlers.TryGetValue(element, out handlers)) {
                    ((EventHandler<T>)handlers)(element, args);
                }
            }
        }

        private static void EndDrag() {
            Options.Source.ReleaseMouseCapture();
            if (cue != null) {
                cue.IsOpen = false;
                cue = null;
            }
            Options.Source = null;
        }
    }
}
