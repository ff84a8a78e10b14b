using System.Collections.Generic;

/// <summary>
/// A keyed store; GetByKey answers the default value (null) for a key never registered.
/// </summary>
public class RegisterAble<K, V>
{
    private Dictionary<K, V> m_registers = new Dictionary<K, V>();

    public void Register(K key, V value)
    {
        m_registers[key] = value;
    }

    public V GetByKey(K key)
    {
        V value;
        m_registers.TryGetValue(key, out value);
        return value;
    }

    public ICollection<V> GetAll()
    {
        return m_registers.Values;
    }
}
