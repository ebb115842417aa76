using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Xunit;

namespace Library.Tests.Infrastructure
{
    public class TryResultTests
    {
        private enum Colour { Red = 1, Green = 2 }

        private static TryResult<string> FromValue(string value) => value;

        private static TryResult<int> FromFailure(Exception exception) => exception.ToFailedTryResult();

        [Fact]
        public void ConversionsKeepTheOutcomeAndTheException()
        {
            var success = FromValue("a");
            Assert.False(success.IsFaulted);
            Assert.Equal("a", success.Value);

            var error = new InvalidOperationException("x");
            var failed = FromFailure(error);
            Assert.True(failed.IsFaulted);
            Assert.Same(error, failed.Exception);

            TryResult back = failed;
            Assert.True(back.IsFaulted);
            Assert.Same(error, back.Exception);
            Assert.False(((TryResult)success).IsFaulted);

            // a result no operation set is not a success
            Assert.True(default(TryResult<int>).IsFaulted);
            Assert.True(default(TryResult).IsFaulted);
        }

        [Fact]
        public void ChangePayloadMapsSuccessAndKeepsFailure()
        {
            Assert.Equal(3, FromValue("abc").ChangePayload(v => v.Length).Value);
            Assert.False(FromValue("abc").ChangePayload().IsFaulted);

            var error = new Exception("x");
            var mapped = FromFailure(error).ChangePayload<int, string>(_ => throw new InvalidOperationException("not called"));
            Assert.True(mapped.IsFaulted);
            Assert.Same(error, mapped.Exception);
            Assert.Same(error, TryResult.Failed(error).ChangePayload().Exception);
        }

        [Fact]
        public void GetFirstFailedOrSuccessGivesTheFirstFailure()
        {
            var first = new Exception("first");
            var results = new[] { TryResult.Success, TryResult.Failed(first), TryResult.Failed(new Exception("second")) };
            Assert.Same(first, results.GetFirstFailedOrSuccess().Exception);
            Assert.False(new[] { TryResult.Success, TryResult.Success }.GetFirstFailedOrSuccess().IsFaulted);
            Assert.Same(first, new[] { FromValue("a"), FromFailure(first).ChangePayload(v => v.ToString()) }.GetFirstFailedOrSuccess().Exception);
        }

        [Fact]
        public async Task WaitAllByPartsAsyncRunsInPartsAndKeepsTheOrder()
        {
            var running = 0;
            var most = 0;
            var results = await Enumerable.Range(0, 20).WaitAllByPartsAsync(async i =>
            {
                most = Math.Max(most, Interlocked.Increment(ref running));
                await Task.Delay(20 - i);
                Interlocked.Decrement(ref running);
                return i * 2;
            }, ThreadLoading.VeryHigh, CancellationToken.None);

            Assert.Equal(Enumerable.Range(0, 20).Select(i => i * 2), results);
            Assert.True(most <= (int)ThreadLoading.VeryHigh);

            using var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                new[] { 1 }.WaitAllByPartsAsync(Task.FromResult, ThreadLoading.VeryHigh, cancelled.Token));
        }

        [Fact]
        public void ToEnumFallsBackForUndefinedValues()
        {
            Assert.Equal(Colour.Green, 2.ToEnum(defaultValue: Colour.Red));
            Assert.Equal(Colour.Red, 7.ToEnum(defaultValue: Colour.Red));
            Assert.Equal(Colour.Green, ((int?)null).ToEnum(defaultValue: Colour.Green));
        }
    }
}
