/// <summary>
/// Session state shared by the views: the signed-in user, its id, the web session and the number
/// of open game windows.
/// </summary>
public static class ApplicationModel
{
    public static User user;
    public static string userId;
    public static string session;
    public static int gameBoards;
}
