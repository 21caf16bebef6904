// Stand-ins for the Unity plug-ins the game's scripts use: AillieoUtils.ScrollView (a recycling
// list), Coffee.UIExtensions.UIEffect (a grey-out effect factor), and the namespaces that only
// appear in `using` lines (DG.Tweening, CoffeeFramework.Windows, UnityEngine.UI.Extensions).
using System;
using UnityEngine;

namespace AillieoUtils
{
    /// <summary>Keeps one item per index under it, named "Item" + index, and fills each with the update func.</summary>
    public class ScrollView : MonoBehaviour
    {
        Action<int, RectTransform> updateFunc;
        Func<int> itemCountFunc;

        public void SetUpdateFunc(Action<int, RectTransform> func) => updateFunc = func;
        public void SetItemCountFunc(Func<int> func) => itemCountFunc = func;

        public void UpdateData(bool immediately = true)
        {
            int count = itemCountFunc();
            for (int i = 0; i < Math.Max(count, transform.childCount); i++)
            {
                var item = (RectTransform)transform.Find("Item" + i);
                if (i < count) updateFunc(i, item);
                else item.gameObject.SetActive(false);
            }
        }
    }
}

namespace Coffee.UIExtensions
{
    public class UIEffect : MonoBehaviour
    {
        public float effectFactor { get; set; } = 1;
    }
}

namespace DG.Tweening { }
namespace CoffeeFramework.Windows { }
namespace UnityEngine.UI.Extensions { }
