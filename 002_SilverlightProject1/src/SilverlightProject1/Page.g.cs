using System.Windows.Controls;

namespace SilverlightProject1
{
    public partial class Page
    {
        internal Canvas parentCanvas, insert, delete, update, view;
        internal TextBlock insertTextBlock, deleteTextBlock, updateTextBlock, viewTextBlock;

        private void InitializeComponent()
        {
            parentCanvas = (Canvas)FindName("parentCanvas");
            insert = (Canvas)FindName("insert");
            insertTextBlock = (TextBlock)FindName("insertTextBlock");
            delete = (Canvas)FindName("delete");
            deleteTextBlock = (TextBlock)FindName("deleteTextBlock");
            update = (Canvas)FindName("update");
            updateTextBlock = (TextBlock)FindName("updateTextBlock");
            view = (Canvas)FindName("view");
            viewTextBlock = (TextBlock)FindName("viewTextBlock");
        }
    }
}
