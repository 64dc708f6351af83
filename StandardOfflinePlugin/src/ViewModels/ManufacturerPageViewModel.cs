using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Data;
using StandardOfflinePlugin.Impl.Validation;
using StandardOfflinePlugin.Resources;
using StandardOfflinePlugin.Services;
using StandardOfflinePlugin.Translations.Repository;
using System.Windows.Media;

namespace StandardOfflinePlugin.ViewModels
{
    /// <summary>
    /// The view model for the ManufacturerPage.
    /// </summary>
    public class ManufacturerPageViewModel : ViewModelBase
    {
        /// <summary>
        /// <para>Contains the description of the manufacturer</para>
        /// <para>Type: string</para>
        /// </summary>
        private string _manufacturerText;

        /// <summary>
        /// <para>Property for the _manufacturerText field. Sets _manufacturerText</para>
        /// <para>Type: string</para>
        /// </summary>
        public string ManufacturerText
        {
            get { return _manufacturerText; }
            set
            {
                _manufacturerText = value;
                OnPropertyChanged("ManufacturerText");
            }
        }


        private string _manufacturerInformation;

        /// <summary>
        /// <para>Contains the manufacturer contact information</para>
        /// <para>Type: string</para>
        /// </summary>
        public string ManufacturerInformation
        {
            get { return _manufacturerInformation; }
            set
            {
                _manufacturerInformation = value;
                OnPropertyChanged("ManufacturerInformation");
            }
        }


        /// <summary>
        /// ShowRtfManufacturerInfo and ShowHtmlManufacturerInfo are set as a pair in the
        /// constructor. For each handled text type exactly one is true, and the view shows the
        /// matching presenter. If the detected type is not handled, both stay false.
        /// </summary>
        private bool _showRtfManufacturerInfo;

        /// <summary>
        /// <para>Contains the manufacturer contact information in rich text</para>
        /// <para>Type: bool</para>
        /// </summary>
        public bool ShowRtfManufacturerInfo
        {
            get { return _showRtfManufacturerInfo; }
            set
            {
                _showRtfManufacturerInfo = value;
                OnPropertyChanged("ShowRtfManufacturerInfo");
            }
        }


        private bool _showHtmlManufacturerInfo;

        /// <summary>
        /// <para>Contains the manufacturer contact information in Html</para>
        /// <para>Type: bool</para>
        /// </summary>
        public bool ShowHtmlManufacturerInfo
        {
            get { return _showHtmlManufacturerInfo; }
            set
            {
                _showHtmlManufacturerInfo = value;
                OnPropertyChanged("ShowHtmlManufacturerInfo");
            }
        }


        /// <summary>
        /// ShowRtfManufacturerText and ShowHtmlManufacturerText pair up the same way for the
        /// description text.
        /// </summary>
        private bool _showRtfManufacturerText;

        /// <summary>
        /// <para>Contains the manufacturer information text in rich text</para>
        /// <para>Type: bool</para>
        /// </summary>
        public bool ShowRtfManufacturerText
        {
            get { return _showRtfManufacturerText; }
            set
            {
                _showRtfManufacturerText = value;
                OnPropertyChanged("ShowRtfManufacturerText");
            }
        }

        private bool _showHtmlManufacturerText;

        /// <summary>
        /// <para>Contains the manufacturer information text in Html</para>
        /// <para>Type: bool</para>
        /// </summary>
        public bool ShowHtmlManufacturerText
        {
            get { return _showHtmlManufacturerText; }
            set
            {
                _showHtmlManufacturerText = value;
                OnPropertyChanged("ShowHtmlManufacturerText");
            }
        }

        /// <summary>
        /// <para>Manufacturer picture.</para>
        /// <para>Type: ImageSource</para>
        /// </summary>
        private ImageSource _manufImage;

        /// <summary>
        /// <para>Property for the _manufImage field. Sets _manufImage.</para>
        /// <para>Type: ImageSource</para>
        /// </summary>
        public ImageSource ManufImage
        {
            get { return _manufImage; }
            set
            {
                _manufImage = value;
                OnPropertyChanged("ManufImage");
            }
        }

        /// <summary>
        /// <para>Command for opening the manufacturer Email.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        private ICommand _openEmailCommand;

        /// <summary>
        /// <para>Property for the OpenEmailCommand. Sets _openEmailCommand</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenEmailCommand
        {
            get { return _openEmailCommand; }
            set
            {
                _openEmailCommand = value;
                OnPropertyChanged("OpenEmailCommand");
            }
        }

        /// <summary>
        /// <para>Command for opening the manufacturer website.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        private ICommand _openWebCommand;

        /// <summary>
        /// <para>Property for the OpenWebCommand. Sets _openWebCommand</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenWebCommand
        {
            get { return _openWebCommand; }
            set
            {
                _openWebCommand = value;
                OnPropertyChanged("OpenWebCommand");
            }
        }

        private ICommand _openFacebookCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites facebook.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenFacebookCommand
        {
            get { return _openFacebookCommand; }
            set
            {
                _openFacebookCommand = value;
                OnPropertyChanged(nameof(_openFacebookCommand));
            }
        }

        private ICommand _openTwitterCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites twitter.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenTwitterCommand
        {
            get { return _openTwitterCommand; }
            set
            {
                _openTwitterCommand = value;
                OnPropertyChanged(nameof(_openTwitterCommand));
            }
        }


        private ICommand _openGooglePlusCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites google plus site.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenGooglePlusCommand
        {
            get { return _openGooglePlusCommand; }
            set
            {
                _openGooglePlusCommand = value;
                OnPropertyChanged(nameof(_openGooglePlusCommand));
            }
        }


        private ICommand _openLinkedInCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites linkedIn.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenLinkedInCommand
        {
            get { return _openLinkedInCommand; }
            set
            {
                _openLinkedInCommand = value;
                OnPropertyChanged(nameof(_openLinkedInCommand));
            }
        }

        private ICommand _openYouTubeCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites youtube channel.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenYouTubeCommand
        {
            get { return _openYouTubeCommand; }
            set
            {
                _openYouTubeCommand = value;
                OnPropertyChanged(nameof(_openYouTubeCommand));
            }
        }

        private ICommand _openVimeoCommand;

        /// <summary>
        /// <para>Command for opening the manufacturer websites vimeo.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenVimeoCommand
        {
            get { return _openVimeoCommand; }
            set
            {
                _openVimeoCommand = value;
                OnPropertyChanged(nameof(_openVimeoCommand));
            }
        }

        /// <summary>
        /// <para>Creates a new instance of the <see cref="ManufacturerPageViewModel"/> class.</para>
        /// </summary>
        public ManufacturerPageViewModel()
        {
            // These are raw resource texts. Either may be replaced by its HTML conversion further
            // down, which depends on the detected text type.
            ManufacturerText = ResourceRepository.ManufacturerDescriptionText;
            ManufacturerInformation = ResourceRepository.ManufacturerContactText;
            // One validator serves both texts. Detection and conversion are done independently for
            // each.
            var validator = new TextValidator();

            OpenWebCommand =
                new RelayCommand(param => Process.Start(ResourceRepository.ManufacturerWebsite));
            OpenEmailCommand =
                new RelayCommand(param => Process.Start("mailto:" + ResourceRepository.ManufacturerEmail));
            // The social media links are fixed strings here, unlike the website and email, which
            // come from ResourceRepository.
            OpenFacebookCommand =
                new RelayCommand(param => Process.Start("https://www.facebook.com/examplebrand/"));
            OpenTwitterCommand =
                new RelayCommand(param => Process.Start("https://twitter.com/ExampleBrand"));
            OpenGooglePlusCommand =
                new RelayCommand(param => Process.Start("https://plus.google.com/+ExampleBrand"));
            OpenLinkedInCommand =
                new RelayCommand(param => Process.Start("https://www.linkedin.com/company-beta/examplebrand"));
            OpenYouTubeCommand =
                new RelayCommand(param => Process.Start("https://www.youtube.com/user/ExampleBrand"));
            OpenVimeoCommand =
                new RelayCommand(param => Process.Start("https://vimeo.com/examplebrand"));

            // Plain text is converted to HTML and shown through the HTML presenter. So the view
            // needs only an HTML and an RTF presenter, never a plain-text one.
            switch (validator.DetectTextType(ManufacturerInformation))
            {
                case TextValidator.TextType.Html:
                    ShowRtfManufacturerInfo = false;
                    ShowHtmlManufacturerInfo = true;
                    break;
                case TextValidator.TextType.Plaintext:
                    ShowRtfManufacturerInfo = false;
                    ShowHtmlManufacturerInfo = true;
                    // This overwrites the property, so PropertyChanged is raised a second time,
                    // now with the converted text.
                    ManufacturerInformation = validator.ConvertTextToHtml(ManufacturerInformation);
                    break;
                case TextValidator.TextType.Richtext:
                    ShowRtfManufacturerInfo = true;
                    ShowHtmlManufacturerInfo = false;
                    break;
            }

            // The description text follows the same rules as the contact information above.
            switch (validator.DetectTextType(ManufacturerText))
            {
                case TextValidator.TextType.Html:
                    ShowRtfManufacturerText = false;
                    ShowHtmlManufacturerText = true;
                    break;
                case TextValidator.TextType.Plaintext:
                    ShowRtfManufacturerText = false;
                    ShowHtmlManufacturerText = true;
                    ManufacturerText = validator.ConvertTextToHtml(ManufacturerText);
                    break;
                case TextValidator.TextType.Richtext:
                    ShowRtfManufacturerText = true;
                    ShowHtmlManufacturerText = false;
                    break;
            }

            // The picture is loaded after the texts. It does not depend on them.
            LoadImage();
        }

        /// <summary>
        /// <para>Loads the manufacturer picture.</para>
        /// </summary>
        private void LoadImage()
        {
            using (var ms = new MemoryStream())
            {
                // The resource picture is encoded as BMP into memory so a WPF BitmapImage can
                // decode it.
                ManufacturerPictures.ManufPicture.Save(ms, ImageFormat.Bmp);
                var img = new BitmapImage();
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                // The stream must be rewound after Save. Otherwise the decoder starts at the end
                // of the stream and finds no image data.
                ms.Seek(0, SeekOrigin.Begin);
                img.StreamSource = ms;
                img.EndInit();
                ManufImage = img;                
            }
            
        }
    }
}
