// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served here: the members that
// Library.Wpf calls, attaching a behavior to an element when it is added to the element's
// behaviors and detaching it when it is removed.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Something attached to one element at a time; a freezable, so that the bindings on its properties get the
    /// element's data context.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        internal abstract void Attach(DependencyObject dependencyObject);

        internal abstract void Detach();

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        internal override void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject != null) throw new InvalidOperationException("The behavior is attached already.");
            AssociatedObject = dependencyObject as T ?? throw new InvalidOperationException($"The behavior attaches to a {typeof(T).Name} only.");
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }

    /// <summary>
    /// The behaviors of one element.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject _owner;
        private readonly List<Behavior> _attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) => Reattach();
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(null);

        /// <summary>
        /// Detaches the behaviors removed since the last change and attaches those added.
        /// </summary>
        private void Reattach()
        {
            foreach (var behavior in _attached.Except(this).ToList())
            {
                behavior.Detach();
                _attached.Remove(behavior);
            }

            foreach (var behavior in this.Except(_attached).ToList())
            {
                behavior.Attach(_owner);
                _attached.Add(behavior);
            }
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj.GetValue(BehaviorsProperty) is BehaviorCollection behaviors) return behaviors;

            behaviors = new BehaviorCollection(obj);
            obj.SetValue(BehaviorsProperty, behaviors);
            return behaviors;
        }
    }
}
