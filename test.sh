#!/bin/bash
# Runs bin/RenAlertServer.dll on a copy of stubs/server.dat in a temporary folder and checks its jobs.
dll=$PWD/bin/RenAlertServer.dll
dir=$(mktemp -d)
cp stubs/server.dat "$dir"
cd "$dir" || exit 1
trap 'kill $pids 2>/dev/null; pkill -f "$dir/server.dat"; rm -rf "$dir"' EXIT
passed=0 failed=0
check() { # name, condition: waits up to about 15 s for it
	for i in $(seq 150); do
		if eval "$2"; then passed=$((passed + 1)); return; fi
		sleep 0.1
	done
	echo "FAIL: $1"; failed=$((failed + 1))
}
start() { # the watcher, its standard input a FIFO on fd 3
	rm -f in; mkfifo in; exec 3<>in
	dotnet "$dll" "$@" <in >out 2>&1 &
	pid=$!; pids="$pids $pid"
}
line='started with 2 arguments: +set two words'
start +set "two words"
check "starts the server with its arguments" 'grep -q "$line" out'
kill -9 "$(awk '/started/ { print $2; exit }' out)"
check "restarts the crashed server" '[ "$(grep -c "$line" out)" = 2 ]'
echo "map test" >&3
check "ends when a map was loaded" '! kill -0 $pid 2>/dev/null'
start a
echo quit >&3
check "ends with 0 after quit" '! kill -0 $pid 2>/dev/null && wait $pid'
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
