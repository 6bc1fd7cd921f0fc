/// <summary>
/// Every story and ending; the names are the prefab paths under Resources and part of the saved
/// progress keys.
/// </summary>
public enum StoryType
{
    STORY_Main,
    STORY_1_1,
    STORY_1_2,
    STORY_1_3,
    STORY_2_1,
    STORY_2_2,
    STORY_2_3,
    STORY_3_1,
    STORY_3_2,
    STORY_3_3,
    END_1_1,
    END_1_3,
    END_2_1_1,
    END_2_1_2,
    END_2_2,
    WIN_3_1,
}
