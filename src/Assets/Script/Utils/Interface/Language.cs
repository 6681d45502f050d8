namespace Assets.Script.Utils.Interface
{
    class Language
    {
    }
}
