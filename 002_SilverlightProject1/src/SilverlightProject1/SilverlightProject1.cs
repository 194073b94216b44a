/*
 * Drives a canvas page that inserts, deletes, updates and lists Products through the data service.
 * Page_Loaded runs InitializeComponent, attaches the four button handlers and reads the service
 * address from Configs into a shared field. Each handler creates its own MyStoreEntities context
 * on that address and performs one operation. Insert, delete and update then send their change
 * with SaveChanges, while view reads the entity set. Insert and delete rethrow errors, while
 * update and view show the error message on the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Data.WebClient;
using MyStoreModel;

namespace SilverlightProject1
{
    public partial class Page : Canvas
    {
        /// <summary>
        /// Stays empty until Page_Loaded has read the config, and stays empty if the config has no
        /// ServiceUriString element.
        /// </summary>
        private string _serviceUriString = string.Empty;

        public Page()
        {
        }

        public void Page_Loaded(object o, EventArgs e)
        {
            // Required to initialize variables
            InitializeComponent();
            insert.MouseLeftButtonDown += new MouseEventHandler(insert_MouseLeftButtonDown);
            delete.MouseLeftButtonDown += new MouseEventHandler(delete_MouseLeftButtonDown);
            update.MouseLeftButtonDown += new MouseEventHandler(update_MouseLeftButtonDown);
            view.MouseLeftButtonDown += new MouseEventHandler(view_MouseLeftButtonDown);

            Configs MyConfigs = new Configs();
            _serviceUriString = MyConfigs.GetServiceUriString();
        }

        private void insert_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            try
            {
                Products pObj = new Products();
                pObj.ProductName = "Windows Vista";
                MyStoreEntities model = new MyStoreEntities(_serviceUriString);
                // The new object is registered under the "Products" set and only sent to the
                // service when SaveChanges runs. ProductID is never set, so it keeps its default
                // of 0.
                model.MergeOption = MergeOption.AppendOnly;
                model.AddObject("Products", pObj);
                model.SaveChanges();
                insertTextBlock.Text = "New record has been added successfully. Please check Products table in SQL";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void delete_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            try
            {
                MyStoreEntities model = new MyStoreEntities(_serviceUriString);
                model.MergeOption = MergeOption.OverwriteChanges;
                Products pObj = new Products();
                // The fixed key 1 targets a single record. AttachObject tracks the object as
                // already existing without fetching it, so DeleteObject can mark it for removal.
                pObj.ProductID = 1;
                model.AttachObject("Products", pObj);
                model.DeleteObject(pObj);
                model.SaveChanges();
                deleteTextBlock.Text = "ProductID(#1) has been deleted successfully. Please check Products table in SQL";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void update_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            try
            {
                MyStoreEntities model = new MyStoreEntities(_serviceUriString);
                model.MergeOption = MergeOption.OverwriteChanges;
                Products pObj = new Products();
                pObj.ProductID = 1;
                // Only ProductID and ProductName are filled in. The attached object is marked as
                // modified, so SaveChanges sends these values for record 1.
                pObj.ProductName = "Visual Studio 2008 Professional";
                model.AttachObject("Products", pObj);
                model.UpdateObject(pObj);
                model.SaveChanges();
                updateTextBlock.Text = "ProductID(#1) has been updated successfully. Please check Products table in SQL";
            }
            catch (Exception ex)
            {
                // The error is written to the update text block instead of being rethrown.
                Console.WriteLine(ex.Message);
                updateTextBlock.Text = ex.Message;
            }
        }

        private void view_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            try
            {
                MyStoreEntities model = new MyStoreEntities(_serviceUriString);
                model.MergeOption = MergeOption.OverwriteChanges;
                // The relative query asks the service to sort by ProductID, so names appear in key
                // order.
                WebDataQuery<Products> pObj = model.CreateQuery<Products>("/Products?$orderby=ProductID");
                double topMargin = 0;
                foreach (Products p in pObj)
                {
                    TextBlock tb = new TextBlock();
                    tb.Text = p.ProductName;
                    tb.Height = 50;
                    // The offset grows before it is applied, so the first name sits at 50, the
                    // second at 100, and so on. Each click adds a new set of blocks without
                    // removing earlier ones.
                    topMargin += tb.Height;
                    tb.SetValue(Canvas.TopProperty, topMargin);
                    view.Children.Add(tb);
                }
            }
            catch (Exception ex)
            {
                // The error is written to the view text block instead of being rethrown.
                Console.WriteLine(ex.Message);
                viewTextBlock.Text = ex.Message;
            }
        }
    }
}
