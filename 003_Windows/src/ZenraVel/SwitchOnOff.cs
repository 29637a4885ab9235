/*
 * Implements a clickable connect/disconnect switch whose look is driven by ShowState, which swaps
 * the state image and starts or stops the spin storyboard. A press on the image reads the current
 * image URI to pick the requested transition, asks the StateChanging handlers whether to allow it,
 * and only then calls ShowState. Press and release animations slide the image through its
 * CompositeTransform. Visual changes in ShowState, the animations and the storyboard starts and
 * stops are queued through DispatcherQueue, so those calls may come from any thread.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;

namespace ZenraVel
{
    public sealed partial class SwitchOnOff : UserControl
    {
        /// <summary>
        /// Unknown only reveals the wait icon; it leaves the state image and animations as they
        /// were.
        /// </summary>
        public enum SwitchState
        {
            On,
            Off,
            Connecting,
            Unknown
        }

        // Storyboard pour pulse/spin
        private Storyboard? _statePulseStoryboard;

        // Délégué et événement de changement d'état
        public delegate Task<bool> EventHandler(SwitchState state);
        /// <summary>
        /// Handlers return whether the requested transition may proceed. With several subscribers,
        /// awaiting the multicast delegate yields only the last handler's result, so the built-in
        /// default added first in the constructor is overridden by any later subscriber.
        /// </summary>
        public event EventHandler StateChanging;

        /// <summary>
        /// Written only inside ShowState's queued callback, so it trails the call until the
        /// dispatcher runs it; the click handler reads the image URI instead.
        /// </summary>
        private SwitchState currentState = SwitchState.Off;

        public SwitchOnOff()
        {
            this.InitializeComponent();

            // Wire UI handlers
            StateImage.PointerPressed += StateImage_PointerPressed;

            // Wire event via event+handler simple
            StateChanging += SwitchOnOff_StateChanged;

            // Cycles spin storyboard when control loaded
            this.Loaded += SwitchOnOff_Loaded;
            this.Unloaded += SwitchOnOff_Unloaded;

            // SwitchOnOff.xaml's resources provide the spin storyboard, which is also the pulse
            if (this.Resources["SpinStoryboard"] is Storyboard sb)
            {
                // you can rename a storyboard in XAML as "SpinStoryboard" to bind it automatically
                _statePulseStoryboard = sb;
            }
        }

        /// <summary>
        /// Starts the spin storyboard whenever the control enters the visual tree, whatever the
        /// current state; a later ShowState(On) or ShowState(Off) stops it.
        /// </summary>
        private void SwitchOnOff_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Resources["SpinStoryboard"] is Storyboard sb)
            {
                sb.Begin();
            }
        }

        /// <summary>
        /// Stops both the pulse and the spin; when the resource exists they are the same storyboard
        /// object, so this Stop repeats the queued one.
        /// </summary>
        private void SwitchOnOff_Unloaded(object sender, RoutedEventArgs e)
        {
            StopStatePulse();
            if (this.Resources["SpinStoryboard"] is Storyboard sb)
            {
                sb.Stop();
            }
        }

        /// <summary>
        /// Affiche instantanément l'état demandé
        /// </summary>
        public void ShowState(SwitchState state)
        {
            // Everything runs in one queued callback, so ShowState returns before the visuals
            // change.
            this.DispatcherQueue.TryEnqueue(() => 
            {
                switch (state)
                {
                    case SwitchState.Off:
                        StateImage.Source = new BitmapImage(new Uri("ms-appx:///Assets/state-disconnected.png"));
                        StateImage.Visibility = Visibility.Visible;
                        PowerIconWait.Visibility = Visibility.Collapsed;
                        { if (this.Resources["SpinStoryboard"] is Storyboard s) s.Stop(); }
                        // StopStatePulse queues another callback, so this stop runs after the
                        // current callback finishes.
                        StopStatePulse();
                        break;

                    case SwitchState.On:
                        StateImage.Source = new BitmapImage(new Uri("ms-appx:///Assets/state-connected.png"));
                        StateImage.Visibility = Visibility.Visible;
                        PowerIconWait.Visibility = Visibility.Collapsed;
                        { if (this.Resources["SpinStoryboard"] is Storyboard s) s.Stop(); }
                        StopStatePulse();
                        break;

                    case SwitchState.Connecting:
                        StateImage.Source = new BitmapImage(new Uri("ms-appx:///Assets/state-connecting.png"));
                        StateImage.Visibility = Visibility.Visible;
                        PowerIconWait.Visibility = Visibility.Collapsed;
                        // StartSpinning begins the same storyboard for both spin and pulse, queued
                        // to run after this callback.
                        StartSpinning();
                        break;

                    case SwitchState.Unknown:
                        PowerIconWait.Visibility = Visibility.Visible;
                        break;
                }

                currentState = state;
            });
        }

        private async Task<bool> SwitchOnOff_StateChanged(SwitchState e)
        {
            // Default: accept; the click handler updates the visuals once the transition is accepted
            return true;
        }

        /// <summary>
        /// The image URI decides the transition: connecting ignores the press, disconnected
        /// requests Connecting with a press animation, and connected requests Off without one.
        /// </summary>
        private async void StateImage_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (StateImage.Source != null)
            {
                // Use UriSource if available
                if (StateImage.Source is BitmapImage bi)
                {
                    if (bi.UriSource.ToString().Contains("state-connecting")) return;

                    if (bi.UriSource.ToString().Contains("state-disconnected"))
                    {
                        AnimatePress();
                        // ShowState runs only when the awaited handler result is true; false
                        // leaves the disconnected image in place.
                        if (await StateChanging(SwitchState.Connecting))
                            ShowState(SwitchState.Connecting);
                    }
                    else if (bi.UriSource.ToString().Contains("state-connected"))
                    {
                        if (await StateChanging(SwitchState.Off))
                            ShowState(SwitchState.Off);

                    }
                }
            }
        }

        private void Button_PointerEntered(object sender, PointerRoutedEventArgs e)
        {

        }

        private void Button_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Restores the opacity lowered to 0.7 in StateImage_PointerEntered.
            StateImage.Opacity = 1;
        }

        private void StateImage_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            StateImage.Opacity = 0.7;
        }

        private void StateImage_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            AnimateRelease();
        }

        private void StateImage_PointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            AnimateRelease();
        }

        // Simple subtle press animation (translate 8 px)
        private void AnimatePress()
        {
            // On UI thread: enfoncement (translation sur quelques px)
            this.DispatcherQueue.TryEnqueue(() =>
            {
                // A new storyboard on each press animates TranslateY to 8 over 80 ms; the property
                // path requires StateImage.RenderTransform to be a CompositeTransform.
                var sb = new Storyboard();
                var a = new DoubleAnimation
                {
                    To = 8,
                    Duration = new Microsoft.UI.Xaml.Duration(TimeSpan.FromMilliseconds(80)),
                    EnableDependentAnimation = true
                };
                Storyboard.SetTarget(a, StateImage);
                Storyboard.SetTargetProperty(a, "(UIElement.RenderTransform).(CompositeTransform.TranslateY)");
                sb.Children.Add(a);
                sb.Begin();
            });
        }

        private void AnimateRelease()
        {
            this.DispatcherQueue.TryEnqueue(() =>
            {
                // Returns the image to 0 over 160 ms with an exponential ease-out, undoing any
                // offset left by AnimatePress; it runs on pointer release and on pointer cancel.
                var sb = new Storyboard();
                var a = new DoubleAnimation
                {
                    To = 0,
                    Duration = new Microsoft.UI.Xaml.Duration(TimeSpan.FromMilliseconds(160)),
                    EnableDependentAnimation = true
                };
                a.EasingFunction = new ExponentialEase { EasingMode = Microsoft.UI.Xaml.Media.Animation.EasingMode.EaseOut };
                Storyboard.SetTarget(a, StateImage);
                Storyboard.SetTargetProperty(a, "(UIElement.RenderTransform).(CompositeTransform.TranslateY)");
                sb.Children.Add(a);
                sb.Begin();
            });
        }

        // Démarre le pulse XAML (Storyboard)
        public void StartStatePulse()
        {
            // Does nothing when the constructor's resource lookup found no SpinStoryboard.
            if (_statePulseStoryboard != null)
                this.DispatcherQueue.TryEnqueue(() => { _statePulseStoryboard.Begin(); });
        }

        // Démarre le spin XAML et le pulse de l'image d'état
        public void StartSpinning()
        {
            // Resolves the resource on each call; when it exists, both branches queue Begin on the
            // same storyboard object.
            var spin = this.Resources["SpinStoryboard"] as Storyboard;
            if (spin != null)
                this.DispatcherQueue.TryEnqueue(() => { spin.Begin(); });

            if (_statePulseStoryboard != null)
                this.DispatcherQueue.TryEnqueue(() => { _statePulseStoryboard.Begin(); });
        }

        // Arrête le pulse XAML
        public void StopStatePulse()
        {
            // Queued like the starts, so a stop requested after a start takes effect after it in
            // queue order.
            if (_statePulseStoryboard != null)
                this.DispatcherQueue.TryEnqueue(() => { _statePulseStoryboard.Stop(); });
        }
    }
}
