// Stand-in for Unity UI Extensions' FancyScrollView and the Example01/Example02 scroll views and cell data: keeps the data handed to it.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class FancyScrollView<TData> : MonoBehaviour
    {
        protected List<TData> cellData = new List<TData>();
    }
}

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01CellDto { public string Message; }

    public class Example01ScrollView : FancyScrollView<Example01CellDto>
    {
        public void UpdateData(List<Example01CellDto> data) => cellData = data;
    }

    public class Example02CellDto { public string Message; }

    public class Example02ScrollView : FancyScrollView<Example02CellDto>
    {
        public void UpdateData(List<Example02CellDto> data) => cellData = data;
    }
}
