/*
 * A generic contract for data records: GetKey returns a key of type TKey, and ParseData is a
 * separate step with no result.
 */
namespace ObmeRix.Data
{
    public interface IData<TKey>
    {
        TKey GetKey();

        void ParseData();
    }
}
