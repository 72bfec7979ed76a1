/*
 * Declares callback signatures used to show, close and update floating popups. A display request
 * carries the content together with PopupProperties, which give the margin, height, width and an
 * action to run on close.
 */
using System;
using System.Windows;

namespace SELRIRA
{
    public delegate void PopupCloseEventForwarder();
    public delegate void PopupDisplayEventForwarder(object content, PopupProperties properties);
    public struct PopupProperties
    {
        public Thickness margin;
        public double height;
        public double width;
        public Action OnClose;
    }
    public delegate void PopupUpdateEventForwarder(UpDateEventHandler handler);
    public delegate void UpDateEventHandler(FloatingPopup popup);
}
