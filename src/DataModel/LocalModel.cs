using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DataModel {
    /// <summary>
    /// One configuration table. On first use it reads Resources "Data/&lt;T&gt;", a JSON array of
    /// rows, builds a bean per row and keys it by GetBeanKey.
    /// </summary>
    public abstract class LocalModel<T, K> where T : BeanBuilder {

        private List<T> m_elements;

        private Dictionary<K, T> m_elementDic;

        protected abstract BeanBuilder GetBuilder();

        protected abstract K GetBeanKey(T bean);

        /// <summary>
        /// Null when no row has this key.
        /// </summary>
        public T GetElementById(K id) {
            Load();
            T bean;
            m_elementDic.TryGetValue(id, out bean);
            return bean;
        }

        /// <summary>
        /// Rows in file order.
        /// </summary>
        public IList<T> GetAllElement() {
            Load();
            return m_elements;
        }

        private void Load() {
            if (m_elements != null) {
                return;
            }
            m_elements = new List<T>();
            m_elementDic = new Dictionary<K, T>();
            JsonData rows = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/" + typeof(T).Name).text);
            for (int i = 0; i < rows.Count; i++) {
                T bean = (T)GetBuilder().Build(rows[i]);
                m_elements.Add(bean);
                m_elementDic[GetBeanKey(bean)] = bean;
            }
        }
    }
}
