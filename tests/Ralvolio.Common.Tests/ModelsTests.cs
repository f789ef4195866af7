/*
 * Checks two behaviours of the shared models: how CustomBackgroundTasks compares for equality, and
 * how JobStatus and RalvolioMail round-trip through System.Text.Json, with their enums written by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Ralvolio.Common.Models;
using Xunit;

namespace Ralvolio.Common.Tests;

public class ModelsTests
{
    /// <summary>
    /// Builds a task that depends only on id and priority, so two calls with the same arguments
    /// give tasks that should compare equal.
    /// </summary>
    private static BackgroundTask Task(string id, int priority) =>
        new() { Id = id, File = id + ".py", Priority = priority, Context = new Context(true, "de", "anna") };

    [Fact]
    public void CustomBackgroundTasksAreEqualOnlyForTheSameTasksInTheSameOrder()
    {
        var a = new CustomBackgroundTasks { Tasks = new[] { Task("a", 1), Task("b", 2) } };
        // The same tasks held in a List instead of an array still compare equal, so the collection
        // type has no effect.
        var same = new CustomBackgroundTasks { Tasks = new List<BackgroundTask> { Task("a", 1), Task("b", 2) } };
        var reordered = new CustomBackgroundTasks { Tasks = new[] { Task("b", 2), Task("a", 1) } };
        var changed = new CustomBackgroundTasks { Tasks = new[] { Task("a", 1), Task("b", 3) } };
        var shorter = new CustomBackgroundTasks { Tasks = new[] { Task("a", 1) } };
        var empty = new CustomBackgroundTasks();

        Assert.True(a.Equals(same));
        // Tasks are compared position by position. Swapping the order, changing one priority, or
        // dropping a task each breaks equality.
        Assert.False(a.Equals(reordered));
        Assert.False(a.Equals(changed));
        Assert.False(a.Equals(shorter));
        Assert.False(a.Equals(empty));
        // An instance with no task list equals nothing, not even itself.
        Assert.False(empty.Equals(empty));
        Assert.False(a.Equals(null));
    }

    [Fact]
    public void JobStatusIsWrittenWithItsStateAsANameAndReadBack()
    {
        var status = new JobStatus("job-1", new DateTime(2026, 12, 14, 10, 0, 0, DateTimeKind.Utc), "{\"x\":1}", State.eFailed);

        var json = JsonSerializer.Serialize(status);
        var back = JsonSerializer.Deserialize<JobStatus>(json);

        // The State enum is written as its name, for example "eFailed", and not as a number.
        Assert.Contains("\"State\":\"eFailed\"", json);
        Assert.Equal(status.JobId, back.JobId);
        Assert.Equal(status.CreatedAt, back.CreatedAt);
        Assert.Equal(status.Arguments, back.Arguments);
        Assert.Equal(State.eFailed, back.State);
    }

    [Fact]
    public void RalvolioMailIsWrittenWithItsContentTypeAsANameAndReadBack()
    {
        var mail = new RalvolioMail
        {
            ContentType = ContentType.eHtml,
            ToRecipients = new List<EmailAddress> { new() { Address = "anna@example.test", Name = "Anna" } },
            Subject = "Offer",
            Body = "<p>Hello</p>",
            Attachments = new List<Document> { new() { Filename = "a.txt", Content = new byte[] { 1, 2, 3 } } }
        };

        var json = JsonSerializer.Serialize(mail);
        var back = JsonSerializer.Deserialize<RalvolioMail>(json)!;

        // ContentType is also written by name.
        Assert.Contains("\"ContentType\":\"eHtml\"", json);
        Assert.Equal(ContentType.eHtml, back.ContentType);
        Assert.Equal("anna@example.test", back.ToRecipients[0].Address);
        // Recipients that were never set come back as null, not as an empty list.
        Assert.Null(back.CcRecipients);
        // System.Text.Json writes byte arrays as base64, and the attachment bytes come back
        // unchanged.
        Assert.Equal(new byte[] { 1, 2, 3 }, back.Attachments![0].Content);
    }
}
