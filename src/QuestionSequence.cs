using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Question Container with all generalized data relevant for backend use.
/// </summary>
[System.Serializable]
public class QuestionSequence: QuestionData
{ 
    public SlideType SequenceType { get; set; }
    public List<SlideData> SequencePages { get; set; }

    [System.NonSerialized]
    public int currentSlide;
    [System.NonSerialized]
    public int indexOfLastQuestion;

    [System.NonSerialized]
    public string scoreSetName = "N/A";

    /// <summary>
    ///     Creates a QuestionSequence object to maintain it's images and data
    /// </summary>
    /// <param name="defaultSequenceNumber"> Where it should appear in the list </param>
    /// <param name="type"> What type of slide is it </param>
    /// <param name="used"> Is it being used compared to the list elsewhere </param>
    public QuestionSequence(int defaultSequenceNumber, SlideType type = SlideType.None, bool used = true)
    {
        SequenceType = type;
        CurrentSequenceOrderInGame = defaultSequenceNumber;
        IsUsed = used;

        SequencePages = new List<SlideData>();
        scoreSetName = "N/A";
    }

    public SlideType GetCurrentSlideType()
    {
        return SequencePages[currentSlide].Type;
    }

    public SlideType GetNextSlideType()
    {
        if (currentSlide < SequencePages.Count - 1)
        {
            return SequencePages[currentSlide + 1].Type;
        }
        
        return SlideType.None;
    }
    
    public void SetSlideTextures()
    {
        for (var i = 0; i < SequencePages.Count; i++)
        {
            SequencePages[i].SetTexture();
            
            if (SequencePages[i].Type == SlideType.Question || SequencePages[i].Type == SlideType.Survey)
            {
                indexOfLastQuestion = i;
            }
        }
    }

    public Texture2D GetCurrentSlideTexture()
    {
        return SequencePages[currentSlide].GetTexture();
    }
    
    public SlideData GetAnswerSlide()
    {
        return SequencePages.Find(gs => gs.Type == SlideType.Reveal);
    }

    public SlideData GetThumbnailSlide()
    {
        switch (SequenceType)
        {
            case SlideType.Question:
                return SequencePages.Find(slide => slide.Type == SlideType.Reveal);
            case SlideType.Survey:
                return SequencePages.Find(slide => slide.Type == SlideType.Survey);
            default:
                return SequencePages[SequencePages.Count - 1];
        }
    }

    /// <summary>
    /// Gets the page number for the curren thumbnail
    /// </summary>
    /// <returns></returns>
    public int GetThumbnailPageNumber()
    {
        switch (SequenceType)
        {
            case SlideType.Question:
                return SequencePages.Find(slide => slide.Type == SlideType.Reveal).pageNumber;
            case SlideType.Survey:
                return SequencePages.Find(slide => slide.Type == SlideType.Survey).pageNumber;
            default:
                return SequencePages[SequencePages.Count - 1].pageNumber;
        }
    }

    /// <summary>
    /// Syncs the backend values to the display values
    /// </summary>
    public void UpdateSetupValues()
    {
        displayPageNumber = GetThumbnailPageNumber();
        displayTexture = GetThumbnailSlide().GetTexture();
    }
}
