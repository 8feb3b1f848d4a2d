/*
 * Base for work that reports how it ended: a subclass implements Execute and finishes by calling
 * Success or Fail with the content. Each raises its event with the command and that content, and
 * does nothing when no one listens.
 */
using System;

namespace Common.Command
{
    /// <summary>
    /// Work that ends by telling its listeners it succeeded, failed or was cancelled.
    /// </summary>
    public abstract class Command<T>
    {
        public event Action<Command<T>, T> OnSuccess;
        public event Action<Command<T>, T> OnFail;
#pragma warning disable 67 // no command of the game is cancelled yet
        public event Action<Command<T>, T> OnCancel;
#pragma warning restore 67

        public abstract void Execute(T content);

        protected void Success(T content)
        {
            if (OnSuccess != null)
            {
                OnSuccess(this, content);
            }
        }

        protected void Fail(T content)
        {
            if (OnFail != null)
            {
                OnFail(this, content);
            }
        }
    }
}
