/*
 * Defines a client-side data-service context and the entity type it works with. MyStoreEntities is
 * built from a service address and exposes a query over the "Products" entity set. That query is
 * created on first use and then reused. Products is a plain entity with an integer key and a name,
 * both held in backing fields.
 */
using System;
using System.Windows.Controls;

namespace MyStoreModel {
    public class MyStoreEntities : Microsoft.Data.WebClient.WebDataContext {
        /// <summary>
        /// Stays null until the Products property is first read, then holds the one query instance
        /// this context hands out.
        /// </summary>
        private Microsoft.Data.WebClient.WebDataQuery<Products> _Products;
        /// <summary>
        /// Initialize a new MyStoreEntities object.
        /// </summary>
        public MyStoreEntities(string uriString) : 
                base(uriString) {
        }
        /// <summary>
        /// Initialize a new MyStoreEntities object.
        /// </summary>
        public MyStoreEntities(Uri baseUri) : 
                base(baseUri) {
        }
        public Microsoft.Data.WebClient.WebDataQuery<Products> Products {
            get {
                if ((this._Products == null)) {
                    // Built only on the first read, so every later read of Products on the same
                    // context returns this same query object.
                    this._Products = base.CreateQuery<Products>("Products");
                }
                return this._Products;
            }
        }
    }
    
    public class Products {
        /// <summary>
        /// Marks ProductID as the entity key the context uses to identify a Products record.
        /// </summary>
        [Microsoft.Data.WebClient.Key]
        public int ProductID {
            get {
                return this._ProductID;
            }
            set {
                this._ProductID = value;
            }
        }
        
        public string ProductName {
            get {
                return this._ProductName;
            }
            set {
                this._ProductName = value;
            }
        }
        private int _ProductID;
        private string _ProductName;
        /// <summary>
        /// Create a new Products object.
        /// </summary>
        /// <param name="productID">Initial value of ProductID.</param>
        public static Products CreateProducts(int productID) {
            // Only the key is set here, so ProductName is left null until assigned.
            Products products = new Products();
            products.ProductID = productID;
            return products;
        }
    }
}
