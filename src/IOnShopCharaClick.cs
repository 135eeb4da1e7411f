/// <summary>
/// Receives a shop character click, identified by its index.
/// </summary>
public interface IOnShopCharaClick
{
    void OnItemClicked(int index);
}
