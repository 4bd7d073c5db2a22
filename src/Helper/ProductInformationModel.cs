using Newtonsoft.Json;

namespace PDFEditor.WPF.Helper
{
    /// <summary>
    /// A product's name and description in one language.
    /// </summary>
    public class ProductInformationModel
    {
        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
