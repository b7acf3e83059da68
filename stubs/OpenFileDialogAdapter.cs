// Stand-in for the maker's MVVM library, which no registry serves: a thin wrapper of WPF's open
// file dialog.
using Microsoft.Win32;

namespace Teltonika.WPF.Base.Extras
{
    public class OpenFileDialogAdapter
    {
        private readonly OpenFileDialog _dialog;

        private OpenFileDialogAdapter(OpenFileDialog dialog)
        {
            _dialog = dialog;
        }

        public string FileName => _dialog.FileName;

        public static OpenFileDialogAdapter Create(string initialDirectory, string filter, string title)
        {
            return new OpenFileDialogAdapter(new OpenFileDialog
            {
                InitialDirectory = initialDirectory,
                Filter = filter,
                Title = title
            });
        }

        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }
}
