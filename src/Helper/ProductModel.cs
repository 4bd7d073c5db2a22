/*
 * Holds one product entry whose first four properties map to JSON fields through Newtonsoft
 * attributes, and decodes its base64 thumbnail into a WPF image on demand; DisplayName and
 * Description notify PropertyChanged listeners when set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace PDFEditor.WPF.Helper
{
    public class ProductModel : INotifyPropertyChanged
    {
        [JsonProperty("FieldName")]
        public string FieldName { get; set; }

        [JsonProperty("ProductHyperLink")]
        public string ProductHyperLink { get; set; }

        [JsonProperty("MultiLanguageDictionary")]
        public Dictionary<string, ProductInformationModel> MultiLanguageDictionary { get; set; }

        [JsonProperty("ThumbBase64")]
        public string ThumbBase64 { get; set; }

        private string _displayName;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the new value equals the old one.
        /// </summary>
        public string DisplayName { get => _displayName; set { _displayName = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisplayName")); } }

        private string _description;
        public string Description { get => _description; set { _description = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Description")); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Decodes again on each read and raises no change notification, so a binding does not
        /// refresh when ThumbBase64 changes.
        /// </summary>
        public BitmapSource ThumbBitmapSource
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ThumbBase64))
                {
                    return null;
                }

                // Convert.FromBase64String throws FormatException for text that is not valid
                // base64.
                var imageBytes = Convert.FromBase64String(ThumbBase64);
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(imageBytes);
                image.EndInit();
                return image;
            }
        }
    }
}
