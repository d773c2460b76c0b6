using System;
using System.Windows.Controls;
using System.Windows;
using Common;
using System.ComponentModel;
using ReminderSystem.NotificationCenter;
using ReminderSystem.Reminders.ReminderParamaters;

namespace ReminderSystem.Controls
{
    /// <summary>
    /// Base for reminder notifications. The template may supply PART_btnAction and PART_btnClose;
    /// when either is missing, that button is simply not wired.
    /// </summary>
    [TemplatePart(Name = "PART_btnAction", Type = typeof(Button))]
    [TemplatePart(Name = "PART_btnClose", Type = typeof(Button))]
    public class Reminder : ContentControl, INotificationFrameworkElement
    {
        public static readonly DependencyProperty DataContainerProperty = DependencyProperty.Register("DataContainer", typeof(ReminderInfo), typeof(Reminder), new UIPropertyMetadata(null));

        /// <summary>
        /// The kind's texts, which each reminder's XAML binds to the current strings; the template
        /// shows them in the header, on the action button and beside the "don't show" check box.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register("HeaderText", typeof(string), typeof(Reminder));
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register("ActionText", typeof(string), typeof(Reminder));
        public static readonly DependencyProperty DontShowTextProperty = DependencyProperty.Register("DontShowText", typeof(string), typeof(Reminder));

        public Reminder()
        {
            // Gives each reminder its own name scope, with itself registered as
            // "xamlNameScopeHost", so names inside its markup don't clash with the host that shows
            // it.
            NameScope xamlNameScope = new NameScope();
            xamlNameScope.RegisterName("xamlNameScopeHost", this);
            NameScope.SetNameScope(this, xamlNameScope);
        }

        public ReminderInfo DataContainer
        {
            get
            {
                return (ReminderInfo)GetValue(DataContainerProperty);
            }
            set
            {
                SetValue(DataContainerProperty, value);
            }
        }


        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        public string DontShowText
        {
            get { return (string)GetValue(DontShowTextProperty); }
            set { SetValue(DontShowTextProperty, value); }
        }

        static Reminder()
        {
            // Derived controls inherit this style key, so they use the Reminder style unless they
            // override it.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Reminder), new FrameworkPropertyMetadata(typeof(Reminder)));
        }

        private Button btnClose;
        private Button btnAction;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers come off the previous template's buttons first, so reapplying a template
            // neither leaves old buttons wired nor subscribes twice.
            if (btnAction != null)
            {
                this.btnAction.Click -= new RoutedEventHandler(btnAction_Click);
            }

            this.btnAction = this.GetTemplateChild("PART_btnAction") as Button;

            if (btnAction != null)
            {
                this.btnAction.Click += new RoutedEventHandler(btnAction_Click);
            }

            if (btnClose != null)
            {
                this.btnClose.Click -= new RoutedEventHandler(btnClose_Click);
            }

            this.btnClose = this.GetTemplateChild("PART_btnClose") as Button;

            if (btnClose != null)
            {
                this.btnClose.Click += new RoutedEventHandler(btnClose_Click);
            }
        }

        /// <summary>
        /// Does nothing when no DataContainer is set.
        /// </summary>
        private void btnAction_Click(object sender, RoutedEventArgs e)
        {
            ReminderInfo info = DataContainer;
            if (info != null)
            {
                info.InvokeAction();
            }
        }

        /// <summary>
        /// A user close passes canBeCanceled true, so a Closing handler may keep the reminder open.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close(true);
        }

        #region INotificationFrameworkElement Members

        private System.Action<FrameworkElement> FOpened;

        /// <summary>
        /// Lock-free add and remove. The new delegate is stored only if FOpened still holds the
        /// value it was built from; otherwise the loop retries with the current value. Closing and
        /// Closed use the same pattern.
        /// </summary>
        public event System.Action<FrameworkElement> Opened
        {
            add
            {
                System.Action<FrameworkElement> revent = FOpened;
                System.Action<FrameworkElement> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 + value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FOpened, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
            remove
            {
                System.Action<FrameworkElement> revent = FOpened;
                System.Action<FrameworkElement> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 - value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FOpened, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
        }

        private EventHandler<FrameworkElement, CancelEventArgs> FClosing;

        public event EventHandler<FrameworkElement, CancelEventArgs> Closing
        {
            add
            {
                EventHandler<FrameworkElement, CancelEventArgs> revent = FClosing;
                EventHandler<FrameworkElement, CancelEventArgs> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 + value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FClosing, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
            remove
            {
                EventHandler<FrameworkElement, CancelEventArgs> revent = FClosing;
                EventHandler<FrameworkElement, CancelEventArgs> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 - value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FClosing, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
        }

        private System.Action<FrameworkElement> FClosed;

        public event System.Action<FrameworkElement> Closed
        {
            add
            {
                System.Action<FrameworkElement> revent = FClosed;
                System.Action<FrameworkElement> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 + value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FClosed, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
            remove
            {
                System.Action<FrameworkElement> revent = FClosed;
                System.Action<FrameworkElement> rEvent2;

                do
                {
                    rEvent2 = revent;
                    var newValue = rEvent2 - value;
                    revent = System.Threading.Interlocked.CompareExchange(ref FClosed, newValue, rEvent2);
                }
                while (!Object.ReferenceEquals(revent, rEvent2));
            }
        }

        /// <summary>
        /// The field is copied to a local, so a concurrent remove can't null it between the check
        /// and the call.
        /// </summary>
        protected void RaiseOpened()
        {
            System.Action<FrameworkElement> handler = FOpened;
            if (handler != null)
            {
                handler(this);
            }
        }

        protected void RaiseClosing(CancelEventArgs e)
        {
            EventHandler<FrameworkElement, CancelEventArgs> handler = FClosing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void RaiseClosed()
        {
            System.Action<FrameworkElement> handler = FClosed;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Only raises Opened; actual display is left to the handlers.
        /// </summary>
        public virtual void Open()
        {
            RaiseOpened();
        }

        /// <summary>
        /// Closing always runs first. Closed follows unless canBeCanceled is true and a handler set
        /// Cancel; with canBeCanceled false, Cancel is ignored.
        /// </summary>
        public virtual void Close(bool canBeCanceled)
        {
            CancelEventArgs e = new CancelEventArgs();

            RaiseClosing(e);
            if ((!canBeCanceled) || (!e.Cancel))
            {
                RaiseClosed();
            }
        }
        #endregion
    }
}
