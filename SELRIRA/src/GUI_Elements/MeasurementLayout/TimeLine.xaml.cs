using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SELRIRA.GUI_Elements.MeasurementLayout
{
    /// <summary>
    /// Interaction logic for TimeLine.xaml
    /// </summary>
    public partial class TimeLine : UserControl
    {

        /// <summary>
        /// Raised when a drag or slide ends, from RaiseEvent, and from NumberOfPoints while
        /// FirstTimeMaximized is false.
        /// </summary>
        public event EventHandler<SliderChangedEventArgs> SliderChanged;
        /// <summary>
        /// Raised on every mouse move during a drag or slide, with the tentative window.
        /// </summary>
        public event EventHandler<SliderChangedEventArgs> SliderChanging;

        /// <summary>
        /// Shared by the left and right handle moves, NumberOfPoints and WindowWidth, which all
        /// rewrite the window fields.
        /// </summary>
        private object _mutex = new object();
        
        /// <summary>
        /// Grab point on the handle. The handle follows the margin, so in the move handlers
        /// `offset` is the pointer's distance from this grab point and is added to the current
        /// margin.
        /// </summary>
        double _initialX;
        public bool _isSizingLeft = false;
        public bool _isSizingRight = false;
        public bool _isMoving = false;

        /// <summary>
        /// Window in samples. _startPoint is the first visible sample, _visiblePoints the count and
        /// _totalPoints the samples available.
        /// </summary>
        public long _visiblePoints = 0;
        private long _currentWindowWidth = 1;
        private long _totalPoints = 0;
        private long _startPoint = 0;
        /// <summary>
        /// True while the window ends at the newest sample. NumberOfPoints then moves the window
        /// along as samples arrive.
        /// </summary>
        public bool _isAnchored = true;
        /// <summary>
        /// Width limits are counted in samples, not pixels.
        /// </summary>
        private long _maxWindowWidth = 1000;
        private long _minWindowWidth = 1;
        /// <summary>
        /// Cleared by any left or right handle drag. See NumberOfPoints.
        /// </summary>
        private bool _keepMaximized = true;
        public bool FirstTimeMaximized = false;

        public TimeLine()
        {
            InitializeComponent();
        }

        // need to raise the event on load, to generate the graph befor user sees it

        public void RaiseEvent()
        {
            // create the event arguments
            SliderChangedEventArgs e = new SliderChangedEventArgs()
            {
                WindowStart = this.WindowStart,
                WindowWidth = this.WindowWidth
            };

            // Only SliderChanged is raised here, with the current window; SliderChanging is not.
            SliderChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Capturing the mouse keeps move and up events coming to the handle after the pointer
        /// leaves it. The matching MouseUp releases it.
        /// </summary>
        private void left_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // left button was pressed
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                // save the X position
                _initialX = e.GetPosition(sender as Rectangle).X;
                

                // capture the mouse
                Mouse.Capture(sender as Rectangle);

                // start resizing
                _isSizingLeft = true;

                // do not raise the event, user has not finished resizing
            }
        }
        
        private void left_MouseMove(object sender, MouseEventArgs e)
        {
            // user is dragging the left slider, sizing to the left
            if(_isSizingLeft)
            {

                // A zero total would divide by zero below, and zero visible points means no window
                // has been set yet.
                lock (_mutex)
                {
                    // can't resize, so return
                    if (_visiblePoints == 0 || _totalPoints == 0)
                        return;
                    
                
                    // how much has user moved ?
                    double offset = e.GetPosition(sender as Rectangle).X - _initialX;
                
                    // number of pixels, representing one point
                    double pixelValue = Timeline.ActualWidth / _totalPoints;

                    // this is the new potencial offset for left slider
                    double newLeftMargin;

                    // if user is resizing from left slider, offset to the left or right
                    newLeftMargin = Math.Round((Slider.Margin.Left + offset + 10) / pixelValue, 0) * pixelValue;

                    // if new potencial offset (left space) pushes right slider below minimum (window width), correct this offset
                    if((Timeline.ActualWidth - (Slider.Margin.Right + 10) - newLeftMargin) < (_minWindowWidth * pixelValue))
                    {
                        // newLeftMargin is the window's left edge in pixels, snapped to whole
                        // samples. With 2 px per sample, margin 90 and a 7.4 px drag,
                        // round(107.4/2)=54 gives 108 px. This clamp leaves exactly MinWindowWidth
                        // samples before the right handle.
                        newLeftMargin = Timeline.ActualWidth - (_minWindowWidth * pixelValue) - (Slider.Margin.Right + 10);
                    }

                    // if new potencial offset (left space) pushes right slider too much up, correct this offset
                    if ((Timeline.ActualWidth - (Slider.Margin.Right + 10) - newLeftMargin) > (_maxWindowWidth * pixelValue))
                    {
                        // Pulls the left edge right so the window never exceeds MaxWindowWidth
                        // samples.
                        newLeftMargin = Timeline.ActualWidth - (_maxWindowWidth * pixelValue) - (Slider.Margin.Right + 10);
                    }

                    // prevent offset below zero
                    if (Math.Round((newLeftMargin - 10) / pixelValue) < 0)
                    {
                        // 0 is the track's left end. The -10 below puts the handle just outside
                        // it.
                        newLeftMargin = 0;
                    }

                    // set new positions
                    Slider.Margin = new Thickness(newLeftMargin - 10, 3, Slider.Margin.Right, 3);

                    
                    // recalculate window width (number of visible samples) and start sample
                    _visiblePoints = (long)Math.Round((Timeline.ActualWidth - (Slider.Margin.Left + 10) - (Slider.Margin.Right + 10)) / pixelValue, 0);
                    // The 10 px handle columns hang outside the track, so +10 turns a margin into
                    // an edge. With 800 px, 400 samples and margins 98 and 290: width
                    // (800-108-300)/2=196 and start 108/2=54.
                    _startPoint = (long)Math.Round((Slider.Margin.Left + 10) / pixelValue, 0);

                    // create the event args with new parameters
                    SliderChangedEventArgs c = new SliderChangedEventArgs()
                    {
                        WindowStart = _startPoint,
                        WindowWidth = _visiblePoints
                    };

                    // raise the event
                    SliderChanging?.Invoke(this, c);
                    // After any handle drag, NumberOfPoints stops widening the window on its own.
                    _keepMaximized = false;
                }
            }
        }

        private void left_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // resizing is over
            Mouse.Capture(null);
            // Capture and the flag are cleared before the empty check, so an empty timeline still
            // ends the drag.
            _isSizingLeft = false;

            if (_totalPoints == 0)
                return;

            // The final window is reported only on release. During the drag only SliderChanging
            // fires.
            SliderChangedEventArgs c = new SliderChangedEventArgs()
            {
                WindowStart = _startPoint,
                WindowWidth = _visiblePoints
            };

            // if user did not move to the end, graph should keep his position
            if (_isAnchored) {
                // raise the event with the anchoring to the end
                SliderChanged?.Invoke(this, c);

            }
            else
                // raise the event
                SliderChanged?.Invoke(this, c);
            

           
        }
        
        private void middle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // left mouse button is pressed
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // save initial position
                _initialX = e.GetPosition(sender as Rectangle).X;

                // capture the mouse
                Mouse.Capture(sender as Rectangle);

                // start moving
                _isMoving = true;

                // do not send the event, user has not stopped moving
                return;
            }
        }
        
        private void middle_MouseMove(object sender, MouseEventArgs e)
        {
            // user is moving
            if (_isMoving && e.LeftButton == MouseButtonState.Pressed)
            {
                // can't resize yet
                if (_visiblePoints == 0 || _totalPoints == 0)
                    return;

                // how much was user moved in pixels
                double offset = e.GetPosition(sender as Rectangle).X - _initialX;

                // calculate pixel value of one point
                double pixelValue = Timeline.ActualWidth / _totalPoints;

                // calculate the space to offset
                double newleftSpace = Math.Round((Slider.Margin.Left + offset + 10) / pixelValue, 0) * pixelValue;

                
                // The width stays at _visiblePoints samples and the right space takes the rest.
                // Example: 800 px, 2 px per sample, 196 samples, left 120 gives right
                // 800-392-120=288.
                double newRightSpace = Timeline.ActualWidth - (_visiblePoints * pixelValue) - newleftSpace;
          

                // Clamping at either end keeps the width, so the window slides but never resizes.
                // A right space of 0 anchors it at the newest sample.
                if (newRightSpace < 0)
                {
                    newRightSpace = 0;
                    newleftSpace = Timeline.ActualWidth - (_visiblePoints * pixelValue) - newRightSpace;
                }

                if(newleftSpace < 0)
                {
                    newleftSpace = 0;
                    newRightSpace = Timeline.ActualWidth - newleftSpace - (_visiblePoints * pixelValue);
                }

                // determine if it can still be an anchored slider (right space is zero)
                _isAnchored = (newRightSpace == 0) ? true : false;

                // set the new position
                Slider.Margin = new Thickness(newleftSpace - 10, 3, (newRightSpace) - 10, 3);

                // recalculate visible points
                _startPoint = (long)Math.Round((Slider.Margin.Left + 10) / (pixelValue), 0);

                // raise the event
                SliderChangedEventArgs f = new SliderChangedEventArgs()
                {
                    WindowStart = _startPoint,
                    WindowWidth = _visiblePoints
                };

                SliderChanging?.Invoke(this, f);
            }
        }
        
        /// <summary>
        /// Commits the slide with the last start computed while moving.
        /// </summary>
        private void middle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // moving is now over
            _isMoving = false;
            Mouse.Capture(null);

            if (_totalPoints == 0)
                return;

            SliderChangedEventArgs c = new SliderChangedEventArgs()
            {
                WindowStart = _startPoint,
                WindowWidth = _visiblePoints
            };

            if (_isAnchored) {
                // raise the event with flag for anchoring to the end
                SliderChanged?.Invoke(this, c);
                _isAnchored = true;
                return;
            }

            // raise the event
            SliderChanged?.Invoke(this, c);
        }
        
        private void Right_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                 _initialX = e.GetPosition(sender as Rectangle).X;
                
                // capture the mouse
                Mouse.Capture(sender as Rectangle);

                // start resizing
                _isSizingRight = true;
                

                // do not raise the event, user has not finished resizing
            }
        }
        
        private void Right_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isSizingRight)
            {
                lock (_mutex)
                {
                    // can't resize yet
                    if (_visiblePoints == 0 || _totalPoints == 0)
                        return;
                

                    // how much user has moved
                    double offset = e.GetPosition(sender as Rectangle).X - _initialX;

                    // number of pixels per one sample
                    double pixelValue = Timeline.ActualWidth / _totalPoints;

                    // calculate the new space for the right slider
                    double newRightMargin = Math.Round((Slider.Margin.Right - offset + 10) / (pixelValue), 0) * pixelValue;


                    // if new potencial offset (right space) pushes right slider below minimum (window width), correct this offset
                    if ((Timeline.ActualWidth - newRightMargin - (Slider.Margin.Left + 10)) < (_minWindowWidth * pixelValue))
                    {
                        // The offset is subtracted because dragging right shrinks the right space.
                        // This clamp leaves exactly MinWindowWidth samples.
                        newRightMargin = Timeline.ActualWidth - (Slider.Margin.Left + 10) - (_minWindowWidth * pixelValue);
                    }

                    // if new potencial offset (right space) pushes right slider too much up, correct this offset
                    if ((Timeline.ActualWidth - newRightMargin - 10 - Slider.Margin.Left) > (_maxWindowWidth * pixelValue))
                    {
                        // Widens the right space so the window never exceeds MaxWindowWidth
                        // samples.
                        newRightMargin = Math.Round(-_maxWindowWidth * pixelValue + Timeline.ActualWidth - 10 - Slider.Margin.Left);
                    }

                    // prevent offset below zero
                    if (newRightMargin < 0)
                    {
                        // 0 means the window ends at the last sample, which is what anchors it
                        // below.
                        newRightMargin = 0;
                    }

                    // if user moves too much, keep graph maximized is automatically set to false
                    this._keepMaximized = false;

                    // check for anchor
                    this._isAnchored = (newRightMargin == 0) ? true : false;

                    // set the new position
                    Slider.Margin = new Thickness(Slider.Margin.Left, 3, newRightMargin - 10, 3);


                    // recalculate window and starting sample
                    _visiblePoints = (long)Math.Round((Timeline.ActualWidth - (Slider.Margin.Left + 10) - (Slider.Margin.Right + 10)) / pixelValue, 0);
                    // The left margin is unchanged, so the start stays the same apart from
                    // rounding.
                    _startPoint = (long)Math.Round((Slider.Margin.Left + 10) / (pixelValue), 0);

                    // raise the event
                    SliderChangedEventArgs c = new SliderChangedEventArgs()
                    {
                        WindowStart = _startPoint,
                        WindowWidth = _visiblePoints
                    };

                    SliderChanging?.Invoke(this, c);
                }
            }
        }
        
        private void Right_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //resizing is complete
            _isSizingRight = false;
            Mouse.Capture(null);

            if (_totalPoints == 0)
                return;

            // raise the event
            SliderChangedEventArgs c = new SliderChangedEventArgs()
            {
                WindowStart = _startPoint,
                WindowWidth = _visiblePoints
            };

            // if user did not move to the end, graph should keep his position
            if (_isAnchored)
            {
                // raise the event with the anchoring to the end
                SliderChanged?.Invoke(this, c);

            }
            else
                // raise the event
                SliderChanged?.Invoke(this, c);
        }

        /// <summary>
        /// When the window is not anchored, start and width stay the same in samples, so the drawn
        /// window narrows as the total grows.
        /// </summary>
        public long NumberOfPoints
        {
            get { return _totalPoints; }

            set
            {
                lock (_mutex)
                {
                    // save the value
                    _totalPoints = value;

                    // check if graph should be anchored
                    if(_isAnchored)
                    {
                        // When anchored, the window's right edge follows the newest sample. With
                        // KeepMaximized it widens up to MaxWindowWidth. Otherwise the width stays
                        // and the start moves, e.g. 200 visible of 1200 gives start 1000.
                        SliderChangedEventArgs c = new SliderChangedEventArgs();

                        // if user wants to keep it maximized
                        if(_keepMaximized)
                        {
                            // if the number of points can fit in maximum time line width, use whole width
                            if(_totalPoints <= _maxWindowWidth)
                            {
                                // All samples fit, so the window covers them all, e.g. 600 of 600
                                // with a limit of 1000.
                                _startPoint = 0;
                                _visiblePoints = _totalPoints;

                                // flag for creating new time scale
                                c.Maximizing = true;
                            }
                            else
                            {
                                // if the number of points cannot fit on maximum time line width, fit the maximum width to the right
                                _visiblePoints = _maxWindowWidth;
                                _startPoint = _totalPoints - _visiblePoints;

                                // flag for new time scale
                                c.Maximizing = false;


                                // if graph was previously not anchored, (because the setter for windowStart anchored it), user dragged/grow the timeline
                                // so raise changed event to actually change his windowStart
                                if (!FirstTimeMaximized) {
                                    c.WindowStart = _startPoint;
                                    c.WindowWidth = _visiblePoints;
                                    SliderChanged?.Invoke(this, c);
                                    // This setter raises SliderChanged no more than once until
                                    // FirstTimeMaximized is cleared elsewhere.
                                    FirstTimeMaximized = true;
                                }                                
                            }
                        }
                        else
                        {
                            // user doesn't want to maximize the graph yet, the number needs to fit in window width
                            _startPoint = _totalPoints - _visiblePoints;

                            // flag for creating new time scale
                            c.Maximizing = false;

                            // see comment above ^
                            if (!FirstTimeMaximized) {
                                c.WindowStart = _startPoint;
                                c.WindowWidth = _visiblePoints;
                                SliderChanged?.Invoke(this, c);
                                FirstTimeMaximized = true;
                            }
                        }
                        //redraw the timeline
                        draw();

                        c.WindowStart = _startPoint;
                        c.WindowWidth = _visiblePoints;
                    }
                    else
                    {
                        // if graph is not anchored - new samples will not automatically fit in, user changed graph position, so drag only the right side
                        draw();
                    }
                }
            }

        }

        /// <summary>
        /// The setter redraws but raises no event.
        /// </summary>
        public long WindowStart
        {
            get
            {
                return _startPoint;
            }
            set
            {
                if (value > _totalPoints)
                {
                    _startPoint = _totalPoints - _visiblePoints;
                    _isAnchored = true;
                }
                else
                {
                    _startPoint = value;
                }

                draw();
            }
        }
        
        /// <summary>
        /// Widths above MaxWindowWidth are cut to it. The setter redraws but raises no event.
        /// </summary>
        public long WindowWidth
        {
            get
            {
                return this._visiblePoints;
            }
            set
            {
                lock (_mutex)
                {
                    // use only valid number of points
                    long newVisiblePoints = (value > _maxWindowWidth) ? _maxWindowWidth : value;

                    // check if the number will fit
                    if (this._startPoint + newVisiblePoints > this._totalPoints)
                    {
                        // The start is moved back so the new window ends at the last sample. Total
                        // 1000, start 900, width 50, new 200: diff 50, diff2 100, start 800.
                        long diff = _totalPoints - (this._startPoint + this._visiblePoints);                   // diff how much do we have on right side
                        long diff2 = newVisiblePoints - this._visiblePoints - diff;

                        this._startPoint -= diff2;
                        this._visiblePoints += diff;

                        _isAnchored = true;

                        this._visiblePoints = newVisiblePoints;
                        draw();
                        return;
                    }
                    

                    // An anchored window keeps its right edge, e.g. start 800 and width 200 shrunk
                    // to 100 gives start 900.
                    if (_isAnchored)
                    {
                        _startPoint += _visiblePoints - newVisiblePoints;
                    }
                    this._visiblePoints = newVisiblePoints;

                    draw();
                }
            }
        }
        
        /// <summary>
        /// The upper bound used by drags, WindowWidth and NumberOfPoints. Setting it does not
        /// reclamp or redraw the current window.
        /// </summary>
        public long MaxWindowWidth
        {
            get
            {
                return this._maxWindowWidth;
            }
            set
            {
                this._maxWindowWidth = value;
            }
        }
        
        public long CurrentWindowWidth
        {
            get
            {
                return this._currentWindowWidth;
            }
            set
            {
                this._currentWindowWidth = value;
            }
        }
        
        /// <summary>
        /// When true, anchored updates in NumberOfPoints show all samples while they fit in
        /// MaxWindowWidth.
        /// </summary>
        public bool KeepMaximized
        {
            get
            {
                return this._keepMaximized;
            }
            set
            {
                this._keepMaximized = value;
            }
        }

        /// <summary>
        /// Turns the sample window into Slider margins, the inverse of the mouse handlers.
        /// </summary>
        private void draw()
        {
            // to prevent the .NET GUI crash with division by zero
            if(_totalPoints == 0)
            {
                // set to the default form - width should be zero, zero margins - should keep this predefined values
                Slider.Margin = new Thickness(-10, 3, -10, 3);
                // Margins of -10 stretch the middle over the whole track with the handles just
                // outside.
                return;
            }

            double pixelValue = Timeline.ActualWidth / _totalPoints;
            double leftMargin = pixelValue * _visiblePoints;
            double startPointMargin = pixelValue * _startPoint;
            double rightMargin = Timeline.ActualWidth - (startPointMargin + leftMargin);


            // Example: 800 px, 400 samples, start 54, width 196 gives left 108-10=98 and right
            // 300-10=290.
            Slider.Margin = new Thickness(startPointMargin - 10, 3, rightMargin - 10, 3);
        }
    }
}
