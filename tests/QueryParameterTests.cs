/*
 * Tests the query-parameter view model: its list starts from the stored developer option, and each
 * change writes the whole list back. Create feeds stored "name=value" strings into the read mock
 * and records every write as one joined string in saved. Each test can then compare both the rows
 * and the exact sequence of writes. Each test creates and disposes its own MenuFixture.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.HiddenMenu;
using Moq;
using Xunit;

namespace DeepL.ViewModels.Tests;

public class QueryParameterTests
{
    /// <summary>
    /// Holds one entry per write to TranslatorUrlQueryParameters, in the form "a=1&amp;b=2".
    /// </summary>
    private readonly List<string> saved = new();

    private IHiddenMenuManageQueryParametersViewModel Create(MenuFixture fixture, params string[] stored)
    {
        fixture.Host<IReadDeveloperOptions>().Setup(o => o.TranslatorUrlQueryParameters)
            .Returns(stored.Select(p => p.Split('=')).Select(p => Tuple.Create(p[0], p[1])).ToImmutableList());
        fixture.Host<ISetDeveloperOptions>().SetupSet(o => o.TranslatorUrlQueryParameters = It.IsAny<ImmutableList<Tuple<string, string>>>())
            .Callback<ImmutableList<Tuple<string, string>>>(list => saved.Add(string.Join("&", list.Select(p => p.Item1 + "=" + p.Item2))));
        return fixture.Resolve<IHiddenMenuManageQueryParametersViewModel>();
    }

    [Fact]
    public void TheListStartsFromTheOptionsAndAddSavesFooBar()
    {
        using var fixture = new MenuFixture();
        var parameters = Create(fixture, "a=1");

        // Add appends a row named Foo with value Bar and saves the whole list at once.
        parameters.Add.Execute(null);

        Assert.Equal(new[] { "a", "Foo" }, parameters.QueryParameters.Select(p => p.Name));
        Assert.Equal(new[] { "a=1&Foo=Bar" }, saved);
    }

    [Fact]
    public void EditingSavesAndDuplicateNamesKeepTheFirstValue()
    {
        using var fixture = new MenuFixture();
        var parameters = Create(fixture, "a=1", "a=2", "b=3");

        // The duplicate a=2 is dropped on loading, so editing the first row saves a=4&b=3, keeping
        // the first a.
        parameters.QueryParameters[0].Value = "4";

        Assert.Equal(new[] { "a=4&b=3" }, saved);
    }

    [Fact]
    public void DeleteRemovesOnlyTheSelectedRow()
    {
        using var fixture = new MenuFixture();
        var parameters = Create(fixture, "a=1", "b=2");

        // With no row selected, Delete writes nothing.
        parameters.Delete.Execute(null);
        Assert.Empty(saved);

        var deleted = parameters.SelectedQueryParameter = parameters.QueryParameters[0];
        parameters.Delete.Execute(null);
        // Editing the removed row afterwards must not save again, so b=2 is the only write
        // recorded.
        deleted.Value = "5";

        Assert.Equal(new[] { "b=2" }, saved);
    }
}
