/*
 * A XAML-declarable link model whose UrlString and ContentString are dependency properties; any
 * change to either recomputes the read-only TitleString. OnClick passes the URL from GetUrlString
 * to the browser helper. Subclasses can override GetUrlString or OnClick, and ButtonLink calls
 * OnClick on button clicks.
 */
using System;
using System.Windows;

namespace FTM.UI.MediaModule;

public class UrlData :
    FrameworkContentElement
{

    public static readonly DependencyProperty UrlStringProperty =
        DependencyProperty.Register("UrlString",
                                    typeof(string),
                                    typeof(UrlData),
                                    new PropertyMetadata(UpdateTitle));


    public static readonly DependencyProperty ContentStringProperty =
        DependencyProperty.Register("ContentString",
                                    typeof(string),
                                    typeof(UrlData),
                                    new PropertyMetadata( (UpdateTitle) ));

    public static readonly DependencyProperty TitleStringProperty =
        DependencyProperty.Register("TitleString",
                                    typeof(string),
                                    typeof(UrlData));

    public string UrlString {
        get { return (string)GetValue(UrlStringProperty); }
        set { SetValue(UrlStringProperty, value); } 
    }

    public string ContentString {
        get { return (string)GetValue(ContentStringProperty); }
        set { SetValue(ContentStringProperty, value); }
        }
    
    /// <summary>
    /// Runs after either source property changes, so TitleString follows the latest pair.
    /// </summary>
    private static void UpdateTitle(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not UrlData data) return;

        // ContentString wins; if both are null the previous title is left untouched.
        if(data.ContentString != null) data.TitleString = data.ContentString;
        else if (data.UrlString != null) {
            string[] split = data.UrlString.Split(new[] { "://" }, StringSplitOptions.None);
            data.TitleString = split.Length == 2 ? 
                split[1] : data.UrlString;
            }

        return;
        }
    
    public string TitleString
    {
        get { return (string)GetValue(TitleStringProperty); }
        private set { SetValue(TitleStringProperty, value); }
        }


    public UrlData() { }

    /// <summary>
    /// Sets UrlString before ContentString, so the title callback runs twice and ends on
    /// ContentString when that is non-null.
    /// </summary>
    public UrlData(string urlString, string contentString) {
        this.UrlString = urlString;
        this.ContentString = contentString;
        }

    public virtual string GetUrlString() {
        return this.UrlString;
        }

    protected internal virtual void OnClick(RoutedEventArgs args) {
        string url = GetUrlString();
        if(url != null) 
            Shared.Utils.OpenUrlInBrowser(url);
        }

    }
