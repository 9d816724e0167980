// Stands in for the Internet Explorer document object model interop (Microsoft.mshtml): only the
// document events and the event object the sync report dialog hooks to block zoom and the
// context menu. No browser engine is behind it.
namespace mshtml
{
    public interface IHTMLEventObj
    {
        bool ctrlKey { get; }

        bool cancelBubble { get; set; }

        object returnValue { get; set; }
    }

    public delegate bool HTMLDocumentEvents2_onmousewheelEventHandler(IHTMLEventObj pEvtObj);

    public delegate void HTMLDocumentEvents2_onkeydownEventHandler(IHTMLEventObj pEvtObj);

    public delegate bool HTMLDocumentEvents2_oncontextmenuEventHandler(IHTMLEventObj pEvtObj);

    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onmousewheelEventHandler onmousewheel;

        event HTMLDocumentEvents2_onkeydownEventHandler onkeydown;

        event HTMLDocumentEvents2_oncontextmenuEventHandler oncontextmenu;
    }
}
