/// <summary>
/// Four ranking scopes: global for all time, week or day, and friends for all time.
/// </summary>
public enum LeaderboardScope
{
    GlobalAllTime,
    GlobalWeek,
    GlobalDay,
    FriendsAllTime,
}
