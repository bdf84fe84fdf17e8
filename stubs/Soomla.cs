// Stand-in for the store SDK: its namespace only, which PromotionEvent imports and nothing here calls.
namespace Soomla.Store
{
}
