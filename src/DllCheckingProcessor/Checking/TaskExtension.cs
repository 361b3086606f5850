using System;
using System.Threading.Tasks;

namespace DllCheckingProcessor.Checking
{
    public static class TaskExtension
    {
        /// <summary>
        /// The task's result when it ends within <paramref name="timeout"/>, else default(T)
        /// </summary>
        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            return await Task.WhenAny(task, Task.Delay(timeout)) == task ? await task : default(T);
        }
    }
}
