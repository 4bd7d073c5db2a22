// Stand-in for the HandyControl library's dialog extensions: the dialog content's DataContext gives the result.
using System;
using System.Threading.Tasks;
using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }

        Action CloseAction { get; set; }
    }

    public static class DialogExtension
    {
        public static Dialog Initialize<TContext>(this Dialog dialog, Action<TContext> configure)
        {
            configure((TContext)((FrameworkElement)dialog.Content).DataContext);
            return dialog;
        }

        /// <summary>
        /// CloseAction closes the dialog; once it is closed, the task completes with the
        /// DataContext's Result, which is still the default when the user just closed the window.
        /// </summary>
        public static Task<TResult> GetResultAsync<TResult>(this Dialog dialog)
        {
            var completion = new TaskCompletionSource<TResult>();
            var context = (IDialogResultable<TResult>)((FrameworkElement)dialog.Content).DataContext;
            context.CloseAction = dialog.Close;
            dialog.Window.Closed += (sender, e) => completion.SetResult(context.Result);
            return completion.Task;
        }
    }
}
