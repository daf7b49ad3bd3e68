#!/usr/bin/env bash
# Builds the site and its stand-ins, then serves them on 127.0.0.1: the API stand-in with its data
# file on 5080, fastcgi-mono-server4 on 9000 and nginx on 8080.
#   bash run.sh start   serves the program until Ctrl+C
#   bash run.sh test    runs the tests against it, then with the API stand-in stopped
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/Stemplingsur_Weblogg.csproj -nologo -v q
dotnet build stubs/TimeClockApi -nologo -v q -o stubs/TimeClockApi/bin/run
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
dotnet stubs/TimeClockApi/bin/run/TimeClockApi.dll 5080 weblogg-demo stubs/TimeClockApi/timeclock.json &
api=$!
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" &
nginx -c "$PWD/nginx.conf" -g "pid $run/nginx.pid;" &
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/Default.aspx && break; sleep 1; done
if [ "${1:-}" = test ]; then
    dotnet test tests -nologo --filter "Category!=ApiDown"
    kill $api
    dotnet test tests -nologo --no-build --filter "Category=ApiDown"
else
    echo "Open http://127.0.0.1:8080/Default.aspx (Ctrl+C stops)"
    wait
fi
