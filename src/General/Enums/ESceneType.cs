/*
 * The scenes the navigator can load, from Loading through Polygon.
 */
namespace General.Enums
{
    public enum ESceneType
    {
        Loading,
        Login,
        Lobby,
        Game,
        Polygon
    }
}
