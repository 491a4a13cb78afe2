#!/usr/bin/env bash
# Cloudant 替身：在本机 127.0.0.1:5984 以内存方式启动 pouchdb-server（兼容 CouchDB），
# 建库 eval 及文档 tables、results，设置 CLOUDANT_URL 后运行给定的命令，结束时停止服务。
# 用法：bash stubs/cloudant/run.sh <命令> [参数...]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
url=http://127.0.0.1:5984

[ -d "$here/node_modules/pouchdb-server" ] || (cd "$here" && npm ci --ignore-scripts --no-audit --no-fund)

(cd "$here" && exec node_modules/.bin/pouchdb-server --in-memory --host 127.0.0.1 --port 5984 > /dev/null) &
server=$!
trap 'kill $server' EXIT

for i in $(seq 60); do
    curl -sf "$url/" > /dev/null && break
    sleep 1
done

curl -sf -X PUT "$url/eval" > /dev/null
for doc in tables results; do
    curl -sf -X PUT "$url/eval/$doc" -H 'Content-Type: application/json' -d '{"List": []}' > /dev/null
done

export CLOUDANT_URL=$url
"$@"
