using System.Windows.Controls;

namespace SilverlightProject1
{
    public partial class Page
    {
        internal Canvas insert, delete, update, view;
        internal TextBlock insertTextBlock, deleteTextBlock, updateTextBlock, viewTextBlock;

        private void InitializeComponent()
        {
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
