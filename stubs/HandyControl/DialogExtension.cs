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
        /// Completes with the DataContext's Result when its CloseAction is called, and with the
        /// default value when the user closes the dialog window.
        /// </summary>
        public static Task<TResult> GetResultAsync<TResult>(this Dialog dialog)
        {
            var completion = new TaskCompletionSource<TResult>();
            var context = (IDialogResultable<TResult>)((FrameworkElement)dialog.Content).DataContext;
            context.CloseAction = () =>
            {
                completion.TrySetResult(context.Result);
                dialog.Close();
            };
            dialog.Window.Closed += (sender, e) => completion.TrySetResult(default);
            return completion.Task;
        }
    }
}
