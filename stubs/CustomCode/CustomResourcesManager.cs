// Stand-in for the CustomCode resources plug-in: it is ready at once, so isInitPlugin runs the action immediately.
using System;

namespace CustomCode
{
    public static class CustomResourcesManager
    {
        public static void isInitPlugin(Action onInit) => onInit?.Invoke();
    }
}
