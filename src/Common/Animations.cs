using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common.Animations
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Starts a list of linear animations of the element, run by storyboards that begin in
        /// containingObject.
        /// </summary>
        public static AnimationList CreateAnimationList(this FrameworkElement element, FrameworkElement containingObject, bool isControllable, HandoffBehavior handoffBehavior)
        {
            return new AnimationList(element, containingObject, isControllable, handoffBehavior);
        }
    }

    /// <summary>
    /// Animations of one element, added in a chain and then begun together or one after another.
    /// </summary>
    public class AnimationList
    {
        private readonly FrameworkElement element;
        private readonly FrameworkElement containingObject;
        private readonly bool isControllable;
        private readonly HandoffBehavior handoffBehavior;
        private readonly List<Timeline> animations = new List<Timeline>();

        public AnimationList(FrameworkElement element, FrameworkElement containingObject, bool isControllable, HandoffBehavior handoffBehavior)
        {
            this.element = element;
            this.containingObject = containingObject;
            this.isControllable = isControllable;
            this.handoffBehavior = handoffBehavior;
        }

        /// <summary>
        /// With FillBehavior.Stop, WPF puts the property back to its base value when the animation
        /// ends, so the end value is then set as the base value and the property stays there.
        /// </summary>
        private AnimationList Add(AnimationTimeline animation, DependencyProperty property, object to, double milliseconds, FillBehavior fillBehavior)
        {
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds));
            animation.FillBehavior = fillBehavior;
            if (fillBehavior == FillBehavior.Stop)
                animation.Completed += delegate { element.SetValue(property, to); };
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            animations.Add(animation);
            return this;
        }

        public AnimationList LinearMarginSlideTo(double milliseconds, double left, double top, double right, double bottom, FillBehavior fillBehavior)
        {
            Thickness to = new Thickness(left, top, right, bottom);
            return Add(new ThicknessAnimation { To = to }, FrameworkElement.MarginProperty, to, milliseconds, fillBehavior);
        }

        public AnimationList LinearFadeIn(double milliseconds, FillBehavior fillBehavior)
        {
            return Add(new DoubleAnimation { To = 1 }, UIElement.OpacityProperty, 1.0, milliseconds, fillBehavior);
        }

        public AnimationList LinearFadeOut(double milliseconds, FillBehavior fillBehavior)
        {
            return Add(new DoubleAnimation { To = 0 }, UIElement.OpacityProperty, 0.0, milliseconds, fillBehavior);
        }

        /// <summary>
        /// Width and height slide from the element's actual size; -1 leaves that side as it is.
        /// </summary>
        public AnimationList LinearSizeSlideTo(double milliseconds, double width, double height, FillBehavior fillBehavior)
        {
            if (width >= 0)
                Add(new DoubleAnimation { From = element.ActualWidth, To = width }, FrameworkElement.WidthProperty, width, milliseconds, fillBehavior);
            if (height >= 0)
                Add(new DoubleAnimation { From = element.ActualHeight, To = height }, FrameworkElement.HeightProperty, height, milliseconds, fillBehavior);
            return this;
        }

        public Storyboard Begin()
        {
            return Begin(null);
        }

        /// <summary>
        /// Runs every animation at once; completed is called when all have ended.
        /// </summary>
        public Storyboard Begin(EventHandler completed)
        {
            Storyboard storyboard = new Storyboard();
            foreach (Timeline animation in animations)
                storyboard.Children.Add(animation);
            if (completed != null)
                storyboard.Completed += completed;
            storyboard.Begin(containingObject, handoffBehavior, isControllable);
            return storyboard;
        }

        /// <summary>
        /// Runs the animations one after another in the order they were added.
        /// </summary>
        public Storyboard BeginSequential(EventHandler completed)
        {
            TimeSpan start = TimeSpan.Zero;
            foreach (Timeline animation in animations)
            {
                animation.BeginTime = start;
                start += animation.Duration.TimeSpan;
            }
            return Begin(completed);
        }
    }
}
