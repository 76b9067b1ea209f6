/*
 * A selector that is activated and deactivated, hands out successive SegmentData from Next, and
 * signals through OnComplete.
 */
using System;

public interface ITrackSegmentSelector
{
    void Activate();
    void Deactivate();
    SegmentData Next();

    Action OnComplete { get; set; }
}
