/*
 * Loads the product list from products.json in the application folder. Each product's display name
 * and description are filled from its entry for the current UI culture, or from the first entry
 * when no culture matches. The list is then bound to ProductList. Clicking a product's button
 * starts the process named by that button's Tag.
 */
using Newtonsoft.Json;
using PDFEditor.WPF.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PDFEditor.WPF.Views.ControlViews
{
    /// <summary>
    /// The products listed in products.json, each opening its link when clicked.
    /// </summary>
    public partial class CompanyInformationControl : UserControl
    {
        /// <summary>
        /// Created when the class is first used, so a missing or malformed products.json throws
        /// during type initialisation.
        /// </summary>
        public static CompanyInformationControl Instance { get; private set; } = new CompanyInformationControl();

        public CompanyInformationControl()
        {
            InitializeComponent();
            var products = JsonConvert.DeserializeObject<List<ProductModel>>(
                File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "products.json")));
            foreach (var product in products)
            {
                // The entry of the current UI culture, else the first one.
                if (!product.MultiLanguageDictionary.TryGetValue(CultureInfo.CurrentUICulture.Name, out var information))
                {
                    // First throws when a product has no language entries at all.
                    information = product.MultiLanguageDictionary.Values.First();
                }
                product.DisplayName = information.DisplayName;
                product.Description = information.Description;
            }
            ProductList.ItemsSource = products;
        }

        private void Product_Click(object sender, RoutedEventArgs e)
        {
            Process.Start((string)((Button)sender).Tag);
        }
    }
}
