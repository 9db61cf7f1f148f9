/*
 * Exercises the engine core beneath the game: the event dispatcher's listener order and argument
 * conversion, a repeating timer that clears itself, the tick loop's handling of removals and adds
 * from other threads, singleton identity, and the byte buffer's wire framing. The constructor
 * resets the harness so that listeners, ticks and singletons do not carry over between tests.
 */
using System.Collections.Generic;
using System.Threading;
using Engine;
using UnityEngine;
using Xunit;

// The core the jobs rest on: the event bus, the timers, the tick loop, the singletons and the packet buffer.
[Collection("Game")]
public class CoreTests
{
    public CoreTests()
    {
        GameHarness.Reset();
    }

    [Fact]
    public void EventBusCallsListenersInOrderWithTheirOwnArguments()
    {
        List<string> heard = new List<string>();
        System.Action<object> first = o => heard.Add("first " + o);
        GameDispatcher.AddEventListener<object>("E", first);
        GameDispatcher.AddEventListener("E", () => heard.Add("plain"));
        GameDispatcher.AddEventListener<int>("E", n => heard.Add("int " + (n + 1)));

        // TaskModel raises with an object what SceneBase listens to by type.
        GameDispatcher.Dispatch<object>("E", 41);
        GameDispatcher.RemoveEventListener<object>("E", first);
        GameDispatcher.Dispatch<object>("E", 1);

        Assert.Equal(new[] { "first 41", "plain", "int 42", "plain", "int 2" }, heard);
    }

    [Fact]
    public void TimerRepeatsUntilItClearsItself()
    {
        GlobalTimer timer = new GameObject("Driver").AddComponent<GlobalTimer>();
        int calls = 0, id = 0;
        // The callback reads id only when it fires, after AddTimer has returned and id has been
        // assigned.
        id = timer.AddTimer(100, () =>
        {
            if (++calls == 3)
                timer.ClearTimer(id);
        });
        // Forty 0.05 s frames make 2 s, enough for about twenty 100 ms firings, so a count of 3
        // shows the clear worked.
        for (int i = 0; i < 40; i++)
            EngineLoop.RunFrame(0.05f);
        Assert.Equal(3, calls);
    }

    class Counter : ITick
    {
        public int ticks;
        public ITick removes;
        public void OnTick(float dt)
        {
            ticks++;
            if (removes != null)
                TickManager.Instance.RemoveTick(removes);
        }
    }

    [Fact]
    public void TickLoopRunsEachFrameAndHonoursRemovalsAndOtherThreads()
    {
        new GameObject("Driver").AddComponent<GlobalTimer>();
        Counter second = new Counter();
        // first ticks before second and removes it, so second never ticks, not even in the first
        // frame.
        Counter first = new Counter { removes = second };
        TickManager.Instance.AddTick(first);
        TickManager.Instance.AddTick(second);
        // The socket's connect callback adds its tick from another thread.
        Counter fromSocket = new Counter();
        Thread thread = new Thread(() => TickManager.Instance.AddTick(fromSocket));
        thread.Start();
        thread.Join();

        EngineLoop.RunFrame(0.1f);
        EngineLoop.RunFrame(0.1f);

        Assert.Equal(2, first.ticks);
        Assert.Equal(0, second.ticks);
        Assert.Equal(2, fromSocket.ticks);
    }

    [Fact]
    public void SingletonGivesTheObjectAClassKeepsAsItsOwnInstance()
    {
        Assert.Same(TimeManager.Instance, Singleton<TimeManager>.Instance);
        Assert.Same(Singleton<TickManager>.Instance, TickManager.instance);
    }

    [Fact]
    public void PacketBufferFramesWhatItWritesInNetworkOrder()
    {
        ByteArray ba = new ByteArray();
        ba.Reset();
        ba.WriteUByte(1);
        ba.WriteUByte(6);
        ba.WriteInt(0x01020304);
        ba.WriteString("鹰");
        ba.WriteIndex(7);

        // The leading 0, 13 is a big-endian body length covering the 13 bytes after it. The string
        // is written as a two-byte length, 3, followed by its three UTF-8 bytes.
        byte[] expected = { 0, 13, 1, 6, 1, 2, 3, 4, 0, 3, 0xE9, 0xB9, 0xB0, 0, 7 };
        Assert.Equal(expected, ba.Buff[..ba.Length]);

        ByteArray read = new ByteArray();
        Assert.True(read.CreateFromSocketBuff(expected, 13));
        // Position 4 skips the two-byte length and the two single bytes.
        read.Postion = 4;
        Assert.Equal(0x01020304, read.ReadInt());
        Assert.Equal("鹰", read.ReadString());
        // Only the two bytes of the index are left, so reading an int past them throws.
        Assert.Throws<System.IndexOutOfRangeException>(() => { read.ReadInt(); read.ReadInt(); });
    }
}
